// Stand-in for StrangeIoC's ISignal: any signal, as the game stores one to dispatch later with stored values.
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	public interface ISignal : IBaseSignal
	{
		void RemoveAllListeners();
	}
}
