using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Pooled payload of SetEntityVisibleSignal: the entity and whether it is shown.
    /// </summary>
    public class EntityVisibilityInfo
    {
        public GameEntity GameEntity;
        public bool Visible;
    }
}
