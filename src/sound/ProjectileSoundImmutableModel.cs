/*
 * Describes one projectile sound, keyed by entity type and projectile sound type, plus shared
 * playback fields.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.sound {
    public class ProjectileSoundImmutableModel : SoundImmutableModelBase {

        public ProjectileSoundImmutableModel(EntityType type) {
            EntityType = type;
        }

        public EntityType EntityType { get; private set; }
        public ProjectileSoundType Type { get; set; }
    }
}
