/*
 * Exposes a State of type T that can be read and written.
 */
namespace jalnemex.core.ui
{
    public interface IHaveState<T>
    {
        T State { get; set; }
    }
}
