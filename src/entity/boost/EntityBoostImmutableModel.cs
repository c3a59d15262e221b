/*
 * Immutable boost description parsed from one CSV row: entity type, currency, multiplier, duration
 * in hours, a level count and then one cost per level. The cost is looked up by level, with 0 for
 * out-of-range levels.
 */
using jalnemex.strategy.currency;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostImmutableModel
    {
        enum EntryColumns
        {
            EntityType = 0,
            CurrencyType = 1,
            Multiplier = 2,
            TimeDuration = 3,
            LevelCount = 4,
            LevelSpecificDataStart = 5,
        }

        /// <summary>
        /// Example: multiplier "1.5", duration "24", level count "2" and costs "10","20" in columns
        /// 5 and 6 give Costs [10,20]. GetBoostCost(1) is then 20, and GetBoostCost(2) is 0.
        /// </summary>
        public EntityBoostImmutableModel(string[] entry, EnumParser parser)
        {
            EntityType = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.EntityType]);
            LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);
            CurrencyType = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.CurrencyType]);
            // Parsed with the invariant culture, so the file uses a decimal point regardless of
            // the device locale.
            Multiplier = float.Parse(entry[(int)EntryColumns.Multiplier], CultureInfo.InvariantCulture);
            TimeDuration = float.Parse(entry[(int)EntryColumns.TimeDuration], CultureInfo.InvariantCulture);

            int startColumn = (int)EntryColumns.LevelSpecificDataStart;
            Costs = new List<int>();

            for (int i = 0; i < LevelCount; i++)
            {
                // Cost columns follow the level count directly; a short row throws
                // IndexOutOfRangeException.
                Costs.Add(int.Parse(entry[startColumn]));
                startColumn++;
            }
        }

        public EntityType EntityType { get; private set; }
        public CurrencyType CurrencyType { get; private set; }
        int LevelCount { get; set; }
        public float Multiplier { get; set; }
        public float TimeDuration { get; set; }
        public List<int> Costs { get; set; }

        public TimeSpan GetBoostDurationTimeSpan()
        {
            // Reads TimeDuration as hours, as the boost's end time does.
            return TimeSpan.FromHours(TimeDuration);
        }

        /// <summary>
        /// Zero-based level; values outside 0 to LevelCount-1 give 0 instead of throwing.
        /// </summary>
        public int GetBoostCost(int level)
        {
            return level >= 0 && level < LevelCount ? Costs[level] : 0;
        }

        /// <summary>
        /// Yields "type duration costs," with a trailing comma; the multiplier and currency are not
        /// included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (float cost in Costs)
            {
                strBuilder.Append(cost).Append(",");
            }

            string costsString = strBuilder.ToString();

            return string.Format("{0} {1} {2}", EntityType, TimeDuration, costsString);
        }
    }
}
