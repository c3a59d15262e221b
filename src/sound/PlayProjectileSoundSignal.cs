using jalnemex.strategy.entity;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Carries an entity type and a projectile sound type to listeners.
    /// </summary>
    public class PlayProjectileSoundSignal : Signal<EntityType, ProjectileSoundType> {}
}
