// Stand-in for StrangeIoC's Binding: a key with an ordered list of values (the base of command and mediation bindings).
using System.Collections.Generic;
using strange.framework.api;

namespace strange.framework.impl
{
	public class Binding : IBinding
	{
		protected readonly List<object> values = new List<object>();

		public Binding(object key)
		{
			this.key = key;
		}

		public object key { get; private set; }

		public object name { get; private set; }

		public bool isWeak { get; private set; }

		public virtual object value
		{
			get { return values.ToArray(); }
		}

		public IBinding To<T>()
		{
			return To(typeof(T));
		}

		public IBinding To(object o)
		{
			values.Add(o);
			return this;
		}

		public IBinding ToName(object name)
		{
			this.name = name;
			return this;
		}

		public IBinding Named(object name)
		{
			return ToName(name);
		}

		public IBinding Weak()
		{
			isWeak = true;
			return this;
		}

		public void RemoveValue(object o)
		{
			values.Remove(o);
		}
	}
}
