using System.Collections.Generic;
using jalnemex.strategy.core;

namespace jalnemex.strategy.entity.health
{
    /// <summary>
    /// Holds the health models keyed by entity type and ID, and the hitpoint descriptions by type.
    /// </summary>
    public class EntityHealthSetModel
    {
        public Dictionary<EntityType, EntityHealthImmutableModel> Descriptions;

        public Dictionary<GameEntity, EntityHealthMutableModel> Instances;

        public EntityHealthMutableModel GetInstance(GameEntity gameEntity)
        {
            // Instances must be created first, or this throws.
            return Instances.ContainsKey(gameEntity) ? Instances[gameEntity] : null;
        }
    }
}
