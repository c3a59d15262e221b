/*
 * A typed pool returning instances of T, and also an untyped IPool and an IManagedList.
 */
using strange.framework.api;

namespace strange.extensions.pool.api
{
    public interface IPool<T>:IPool, IManagedList
    {
		T GetInstance ();
    }
}
