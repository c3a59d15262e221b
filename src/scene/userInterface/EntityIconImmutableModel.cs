/*
 * Holds one entity type's icon paths: normal, grayscale and with background. All four values are
 * set in the constructor and are only readable from outside the class.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityIconImmutableModel
    {
        public EntityIconImmutableModel(EntityType entityType, string path, string pathGrayscale, string pathWithBackground)
        {
            EntityType = entityType;
            Path = path;
            PathGrayscale = pathGrayscale;
            PathWithBackground = pathWithBackground;
        }

        public EntityType EntityType { get; private set; }
        public string Path { get; private set; }
        public string PathGrayscale { get; private set; }
        public string PathWithBackground { get; private set; }
    }
}
