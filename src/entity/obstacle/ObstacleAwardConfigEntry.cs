/*
 * Reward config for clearing one obstacle type: currency, experience, and award amounts keyed by
 * headquarters level.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleAwardConfigEntry :  IHaveID
    {
        public IReadOnlyDictionary<int, int> Award;
        public CurrencyType AwardCurrencyType;
        public EntityType EntityType;
        public int ID { get; set; }
        public int Experience;
    }
}
