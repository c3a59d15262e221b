using jalnemex.strategy.entity;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Carries an entity type and a character sound type to listeners.
    /// </summary>
    public class PlayCharacterSoundSignal : Signal<EntityType, CharacterSoundType> {}
}
