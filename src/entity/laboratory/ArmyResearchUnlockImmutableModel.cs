/*
 * Holds one army entity type's unlock table, read from data. Index i of MaxLevels is the highest
 * troop level that army laboratory level i allows. The table answers two questions: the cap at a
 * given laboratory level, and the lowest laboratory level that allows the next troop level.
 */
using System.Collections.Generic;
using System.Text;

namespace jalnemex.strategy.entity.laboratory
{
    public class ArmyResearchUnlockImmutableModel
    {
        public ArmyResearchUnlockImmutableModel(EntityType type)
        {
            this.EntityType = type;
        }

        public EntityType EntityType { get; private set; }

        public int LevelCount { get; set; }

        public List<int> MaxLevels;// constructed by level (index in array)

        /// <summary>
        /// Returns 0 for any level outside 0 to LevelCount - 1. So a negative or too-high
        /// laboratory level caps troops at 0 and does not throw.
        /// </summary>
        public int GetMaxAvailableLevel(int level)
        {
            var result = 0;

            if (level >= 0 && level < this.LevelCount)
            {
                result = this.MaxLevels[level];
            }

            return result;
        }

        /// <summary>
        /// Scans laboratory levels upward and returns the first one whose cap reaches
        /// armyEntityLevel + 1, or -1 if none does. With MaxLevels [1, 2, 4] and armyEntityLevel 2,
        /// the target is 3: level 0 allows 1 and level 1 allows 2, so neither passes, and level 2
        /// allows 4, so the result is 2.
        /// </summary>
        public int GetRequiredArmyLaboratoryLevelForUpgrade(int armyEntityLevel)
        {
            var armyEntityNextLevel = armyEntityLevel + 1;
            var resultLevel = -1;

            for (var level = 0; level < this.LevelCount; level++)
            {
                var nextLabLevelMaxTroopLevel = GetMaxAvailableLevel(level);

                if (armyEntityNextLevel <= nextLabLevelMaxTroopLevel)
                {
                    resultLevel = level;

                    break;
                }
            }


            return resultLevel;
        }

        /// <summary>
        /// Debug text is the type, the level count and each cap followed by a comma, so the list
        /// ends with a trailing comma.
        /// </summary>
        public override string ToString()
        {
            StringBuilder levelsStringBuilder = new StringBuilder();
            foreach (var item in this.MaxLevels)
            {
                levelsStringBuilder.Append(item).Append(",");
            }

            string levelsString = levelsStringBuilder.ToString();


            string resultInfo = string.Format("{0} {1} {2}", this.EntityType, this.LevelCount, levelsString);


            return resultInfo;
        }
    }
}
