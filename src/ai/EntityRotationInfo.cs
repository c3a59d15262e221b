using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Pooled payload of SetEntityRotationSignal: the entity and the map coordinate it turns toward.
    /// </summary>
    public class EntityRotationInfo
    {
        public GameEntity GameEntity;
        public Coordinate Target;
    }
}
