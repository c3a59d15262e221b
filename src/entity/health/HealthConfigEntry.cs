/*
 * Config record mapping each level of an entity type to its base hitpoints.
 */
using jalnemex.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.health
{
    public class HealthConfigEntry : IHaveID
    {
        public EntityType EntityType;
        public IReadOnlyDictionary<int, int> Health;

        public int ID { get; set; }
    }
}
