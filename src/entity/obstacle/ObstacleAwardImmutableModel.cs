/*
 * Holds one obstacle type's removal reward, parsed from a CSV row. The columns are type, level
 * count, experience and currency, then one amount per level starting at column 4. For example, the
 * row type, 2, 15, currency, 100, 250 gives Experience 15 and AwardAmounts [100, 250].
 */
using System.Collections.Generic;
using System.Text;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleAwardImmutableModel
    {
        public ObstacleAwardImmutableModel(string[] entry, EnumParser parser)
        {
            this.EntityType = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.EntityType]);
            this.AwardCurrencyType = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.CurrencyType]);
            // int.Parse throws FormatException on non-numeric text. A row shorter than 4 +
            // LevelCount columns throws IndexOutOfRangeException in the loop below.
            this.Experience = int.Parse(entry[(int) EntryColumns.Experience]);

            this.LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);

            int entryColumnOffset = (int)EntryColumns.LevelSpecificDataStart;
            this.AwardAmounts = new List<int>();
            for (int level = 0; level < LevelCount; level++)
            {
                this.AwardAmounts.Add(int.Parse(entry[entryColumnOffset + level]));
            }
        }
        public EntityType EntityType { get; private set; }
        public CurrencyType AwardCurrencyType { get; private set; }

        /// <summary>
        /// LevelCount can only be set by the constructor, but AwardAmounts has a public setter.
        /// Anything that replaces the list must keep it at least LevelCount long, or GetAwardAmount
        /// will index past its end.
        /// </summary>
        private int LevelCount { get; set; }

        public int Experience { get; private set; }
        public List<int> AwardAmounts { get; set; }

        /// <summary>
        /// With amounts [100, 250], level 1 returns 250, and level 2 or -1 returns 0.
        /// </summary>
        public int GetAwardAmount(int level)
        {
            return level >= 0 && level < LevelCount ? AwardAmounts[level] : 0;
        }

        public override string ToString() // for debugging
        {
            var costsStringBuilder = new StringBuilder();
            foreach (float cost in AwardAmounts)
            {
                costsStringBuilder.Append(cost).Append(",");
            }

            string costsString = costsStringBuilder.ToString();

            string resultInfo = string.Format("{0} {1} {2} {3}", EntityType, LevelCount, costsString, Experience);

            return resultInfo;
        }

        /// <summary>
        /// The enum's member order is the column order of the data file, not the order in which the
        /// constructor reads the columns.
        /// </summary>
        private enum EntryColumns
        {
            EntityType = 0,
            LevelCount = 1,
            Experience = 2,
            CurrencyType = 3,
            LevelSpecificDataStart = 4,
        }
    }
}
