// Stand-in for StrangeIoC's CommandBinding: the commands bound to one trigger and how they run.
using strange.extensions.command.api;
using strange.framework.impl;

namespace strange.extensions.command.impl
{
	public class CommandBinding : Binding, ICommandBinding
	{
		public CommandBinding(object key) : base(key)
		{
		}

		public bool isOneOff { get; private set; }

		public bool isSequence { get; private set; }

		public bool isPooled { get; private set; }

		public new ICommandBinding To<T>()
		{
			base.To(typeof(T));
			return this;
		}

		public new ICommandBinding To(object o)
		{
			base.To(o);
			return this;
		}

		public new ICommandBinding ToName(object name)
		{
			base.ToName(name);
			return this;
		}

		public new ICommandBinding Named(object name)
		{
			base.ToName(name);
			return this;
		}

		public ICommandBinding Once()
		{
			isOneOff = true;
			return this;
		}

		public ICommandBinding InParallel()
		{
			isSequence = false;
			return this;
		}

		public ICommandBinding InSequence()
		{
			isSequence = true;
			return this;
		}

		public ICommandBinding Pooled()
		{
			isPooled = true;
			return this;
		}
	}
}
