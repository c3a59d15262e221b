/*
 * Configuration record that pairs an entity type with its target type flags, looked up by ID.
 */
using jalnemex.core;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.ai.targeting
{
    public class TargetData : IHaveID
    {
        public int ID { get; set; }

        public EntityType EntityType;

        public TargetType TargetType;
    }
}
