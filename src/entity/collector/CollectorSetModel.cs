using System.Collections.Generic;

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    /// Entity types eligible for a collector; TryAdd rejects all others.
    /// </summary>
    public class CollectorSetModel
    {
        public HashSet<EntityType> EntityTypes = new HashSet<EntityType>
        {
            EntityType.WaterPump,
            EntityType.GoldMine
        };
    }
}
