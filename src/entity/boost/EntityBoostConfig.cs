/*
 * Describes a production boost for one entity type: its per-level cost, currency, Headquarters
 * unlock level and duration in hours. Get builds the ConfigEntity identity for a given level, with
 * the entity type as its subtype.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.core;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostConfig : IHaveID, IConfigEntityForLevel
    {
        public int ID { get; set; }
        /// <summary>
        /// Keyed by entity level and read through TryGet by the purchase commands.
        /// </summary>
        public IReadOnlyDictionary<int, int> Cost;
        public int UnlockLevel;
        public CurrencyType CurrencyType;
        public EntityType EntityType;
        public float Multiplier;
        public float TimeDuration;

        public ConfigEntity Get(int level)
        {
            return new ConfigEntity
            {
                Type = ConfigEntityType.Boost,
                SubType = (int)EntityType,
                Level = level
            };
        }

        /// <summary>
        /// Reads TimeDuration as hours, as the boost end time calculations do.
        /// </summary>
        public System.TimeSpan GetBoostDurationTimeSpan()
        {
            return System.TimeSpan.FromHours(TimeDuration);
        }
    }
}
