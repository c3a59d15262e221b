/*
 * Describes one character sound, keyed by entity type and character sound type, plus the shared
 * playback fields.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.sound {
    public class CharacterSoundImmutableModel : SoundImmutableModelBase {

        public CharacterSoundImmutableModel(EntityType type) {
            EntityType = type;
        }

        public EntityType EntityType { get; private set; }
        public CharacterSoundType Type { get; set; }
    }
}
