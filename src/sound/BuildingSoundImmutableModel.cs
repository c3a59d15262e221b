/*
 * Describes one building sound, keyed by entity type and building sound type, plus the shared
 * path, volume and repeat fields.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.sound {
    public class BuildingSoundImmutableModel : SoundImmutableModelBase {

        public BuildingSoundImmutableModel(EntityType type) {
            EntityType = type;
        }

        public EntityType EntityType { get; private set; }
        public BuildingSoundType Type { get; set; }
    }
}
