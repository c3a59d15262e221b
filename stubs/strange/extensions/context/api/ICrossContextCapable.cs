// Stand-in for StrangeIoC's ICrossContextCapable: a context that shares bindings (and a dispatcher) with the
// other contexts.
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;

namespace strange.extensions.context.api
{
	public interface ICrossContextCapable
	{
		void AssignCrossContext(ICrossContextCapable childContext);
		void RemoveCrossContext(ICrossContextCapable childContext);
		ICrossContextInjectionBinder injectionBinder { get; set; }
		IDispatcher crossContextDispatcher { get; set; }
	}
}
