/*
 * One entity type's configured counts, keyed by level number, with its repository ID.
 */
using jalnemex.core;
using jalnemex.core.collections;


namespace jalnemex.strategy.entity.count
{
    public class BuildingCountConfigEntry : IHaveID
    {
        public EntityType EntityType;
        public IReadOnlyDictionary<int, int> Counts;


        public int ID { get; set; }
    }
}
