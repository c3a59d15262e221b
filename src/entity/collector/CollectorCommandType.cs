/*
 * Commands that move a collector between fill levels, from empty up to full.
 */
namespace jalnemex.strategy.entity.collector
{
    public enum CollectorCommandType
    {
        None,
        ToEmpty,
        ToBelowCollectableThreshold,
        ToAboveCollectableThreshold,
        ToFull
    }
}
