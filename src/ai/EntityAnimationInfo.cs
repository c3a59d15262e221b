using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Pooled payload of SetEntityAnimationSignal: the entity, the animation's name and whether it
    /// starts (true) or stops (false).
    /// </summary>
    public class EntityAnimationInfo
    {
        public GameEntity GameEntity;
        public string AnimationName;
        public bool State;
    }
}
