/*
 * Training time in seconds for one entity type, keyed by ID.
 */
using jalnemex.core;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.army
{
    public class ArmyUnitTimeUpgradeImmutableModel : IHaveID
    {
        public EntityType EntityType { get; set; }

        public float TrainingTimeSec { get; set; }

        public int ID { get; set; }

        public override string ToString()
        {
            // Gives, for example, "Gunner 30" for type Gunner with 30 seconds.
            return string.Format("{0} {1}", EntityType, TrainingTimeSec);
        }
    }
}
