/*
 * Fill states of a collector; they match CollectorCommandType one to one.
 */
namespace jalnemex.strategy.entity.collector
{
    public enum CollectorStateType
    {
        None,
        Empty,
        BelowCollectableThreshold,
        AboveCollectableThreshold,
        Full
    }
}
