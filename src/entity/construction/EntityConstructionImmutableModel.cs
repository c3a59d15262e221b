/*
 * Holds an entity type's construction price and build time for each level. These are parsed from a
 * row of entity type, level count and currency, followed by two blocks with level-count values
 * each. Lookups return zero for any level outside 0 to LevelMax.
 */
using jalnemex.strategy.currency;
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.entity.construction
{
    public class EntityConstructionImmutableModel
    {
        public EntityType EntityType { get; private set; }
        public CurrencyType CurrencyType { get; private set; }
        private int _levelCount { get; set; }
        /// <summary>
        /// The highest valid level index: 4 levels give LevelMax 3, and zero levels give -1, so
        /// every lookup returns 0.
        /// </summary>
        public int LevelMax { get { return _levelCount - 1; } }

        public List<int> ConstructionPrices { get; set; }
        public List<float> ConstructTimesInMinutes { get; set; }

        public EntityConstructionImmutableModel(string[] entry, EnumParser parser)
        {
            EntityType = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.EntityType]);
            _levelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);
            CurrencyType = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.CurrencyType]);

            int baseIndex = (int)EntryColumns.LevelSpecificDataStart;

            ConstructionPrices = new List<int>();
            for (int i = 0; i < _levelCount; i++)
            {
                ConstructionPrices.Add(int.Parse(entry[baseIndex + i]));
            }

            // Times start after the price block. For example, with 4 levels the prices are columns
            // 3-6 and the times are columns 7-10.
            int offset = (int)EntryColumns.LevelSpecificDataStart + _levelCount;
            ConstructTimesInMinutes = new List<float>();
            for (int i = 0; i < _levelCount; i++)
            {
                // Times are in minutes and are parsed with InvariantCulture so a decimal point
                // works under any locale.
                ConstructTimesInMinutes.Add(float.Parse(entry[offset + i], CultureInfo.InvariantCulture));
            }
        }

        public int GetConstructionPrice(int level)
        {
            return level >= 0 && level <= LevelMax ? ConstructionPrices[level] : 0;
        }

        public float GetConstructTimeInMinutes(int level)
        {
            return level >= 0 && level <= LevelMax ? ConstructTimesInMinutes[level] : 0;
        }

        private enum EntryColumns
        {
            EntityType,
            LevelCount,
            CurrencyType,
            LevelSpecificDataStart
        }
    }
}
