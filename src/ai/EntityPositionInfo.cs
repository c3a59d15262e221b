using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Pooled payload of SetEntityPositionSignal: the entity and the coordinate it is placed on.
    /// </summary>
    public class EntityPositionInfo
    {
        public GameEntity GameEntity;
        public Coordinate Coordinate;
    }
}
