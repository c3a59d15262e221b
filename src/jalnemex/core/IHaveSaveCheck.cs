/*
 * Reports through ShouldSave whether an object needs saving.
 */
namespace jalnemex.core
{
    public interface IHaveSaveCheck
    {
        bool ShouldSave { get; }
    }
}
