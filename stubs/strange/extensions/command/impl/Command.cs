// Stand-in for StrangeIoC's Command: Execute does the work; Retain/Release stretch it over time (the next
// command of a sequence waits for Release); Fail stops its sequence.
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.pool.api;

namespace strange.extensions.command.impl
{
	public class Command : ICommand, IPoolable
	{
		[Inject]
		public ICommandBinder commandBinder { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public object data { get; set; }

		public bool cancelled { get; set; }

		public bool IsClean { get; set; }

		public int sequenceId { get; set; }

		public bool retain { get; private set; }

		public virtual void Execute()
		{
		}

		public virtual void Retain()
		{
			retain = true;
		}

		public virtual void Release()
		{
			retain = false;
			if (commandBinder != null)
			{
				commandBinder.ReleaseCommand(this);
			}
		}

		public virtual void Restore()
		{
			retain = false;
			cancelled = false;
			data = null;
			sequenceId = 0;
			IsClean = true;
		}

		public virtual void Fail()
		{
			if (commandBinder != null)
			{
				commandBinder.Stop(this);
			}
		}

		public void Cancel()
		{
			cancelled = true;
		}
	}
}
