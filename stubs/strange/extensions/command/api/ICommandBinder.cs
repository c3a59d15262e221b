// Stand-in for StrangeIoC's ICommandBinder: binds triggers to commands and runs them when a trigger fires.
using strange.framework.api;

namespace strange.extensions.command.api
{
	public interface ICommandBinder : IBinder
	{
		new ICommandBinding Bind<T>();
		new ICommandBinding GetBinding<T>();
		void ReactTo(object trigger);
		void ReactTo(object trigger, object data);
		void ReleaseCommand(ICommand command);
		void Stop(object key);
	}
}
