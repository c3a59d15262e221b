/*
 * Takes a new state of type T through a method.
 */
namespace jalnemex.core.ui
{
    public interface ISetState<T>
    {
        void SetState(T state);
    }
}
