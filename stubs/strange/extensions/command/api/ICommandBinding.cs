// Stand-in for StrangeIoC's ICommandBinding: a trigger bound to commands, run together or in sequence, once or
// every time, fresh or pooled.
using strange.framework.api;

namespace strange.extensions.command.api
{
	public interface ICommandBinding : IBinding
	{
		new ICommandBinding To<T>();
		new ICommandBinding To(object o);
		new ICommandBinding ToName(object name);
		new ICommandBinding Named(object name);
		ICommandBinding Once();
		ICommandBinding InParallel();
		ICommandBinding InSequence();
		ICommandBinding Pooled();
		bool isOneOff { get; }
		bool isSequence { get; }
		bool isPooled { get; }
	}
}
