/*
 * Holds a per-level upgrade cap table and finds the first level whose cap allows an entity's next
 * upgrade.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.upgrade {
    public class EntityMaxUpgradeImmutableModel : ITypeable {
        public int LevelCount;

        public EntityMaxUpgradeImmutableModel(EntityType type) {
            Type = type;
        }

        public EntityType Type { get; private set; }
        public List<int> MaxUpgrades { get; set; }

        public int GetAvailableMaxUpgrade(int level) {
            int maxUpgrade = 0;
            // Levels outside 0..LevelCount-1 get a cap of 0. LevelCount must not exceed
            // MaxUpgrades.Count, or the index throws.
            if (level >= 0 && level < LevelCount) {
                maxUpgrade = MaxUpgrades[level];
            }
            return maxUpgrade;
        }

        public int GetRequiredLevelForUpgrade(int entityLevel) {
            int upgrade = entityLevel + 1;
            int level = -1;
            // With caps [1,3,5] and entityLevel 2, upgrade 3 first fits at i = 1. The method
            // returns -1 when no cap fits.
            for (int i = 0; i < LevelCount; i++) {
                int maxUpgrade = GetAvailableMaxUpgrade(i);
                if (upgrade <= maxUpgrade) {
                    level = i;
                    break;
                }
            }
            return level;
        }
    }
}
