using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Pooled payload of SetEntityStopAllSignal: the entity whose actions stop.
    /// </summary>
    public class EntityStopAllActionsInfo
    {
        public GameEntity GameEntity;
    }
}
