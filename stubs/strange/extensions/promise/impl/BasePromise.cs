// Stand-in for StrangeIoC's BasePromise, kept to what the promise api names: its PromiseState. The game makes
// no promises.
namespace strange.extensions.promise.impl
{
	public abstract class BasePromise
	{
		public enum PromiseState
		{
			Fulfilled,
			Failed,
			Pending
		}
	}
}
