/*
 * Parses one row of string fields into a wall's capacity table. Column 0 names a CurrencyType,
 * column 1 gives the level count, and the capacities follow from column 2, one per level. For
 * example, a level count of 3 reads capacities from columns 2, 3 and 4.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.currency;
using System.Text;

namespace jalnemex.strategy.entity.wall
{
    public class WallImmutableModel
    {
        /// <summary>
        /// int.Parse throws on a non-numeric field, and a row shorter than 2 plus LevelCount
        /// columns throws on indexing.
        /// </summary>
        public WallImmutableModel(string[] entry, EnumParser parser)
        {
            //type
            Type = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.Type]);

            //capacities
            LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);
            int tmpIndex = (int)EntryColumns.LevelSpecificDataStart;
            Capacities = new List<int>();
            for (int i = 0; i < LevelCount; i++)
            {
                Capacities.Add(int.Parse(entry[tmpIndex + i]));
            }
        }

        public CurrencyType Type { get; private set; }

        private int LevelCount { get; set; }

        public List<int> Capacities { get; set; }

        /// <summary>
        /// Levels are zero-based. Anything outside 0 to LevelCount − 1 returns 0 rather than
        /// throwing.
        /// </summary>
        public int GetCapacity(int level)
        {
            return level >= 0 && level < LevelCount ? Capacities[level] : 0;
        }

        /// <summary>
        /// Capacities are joined with a trailing comma. For example, a level count of 2 with
        /// capacities 10 and 20 gives the type name followed by "2 10,20,".
        /// </summary>
        public override string ToString()
        {
            StringBuilder tmpBuilder = new StringBuilder();
            foreach (float capacity in Capacities)
            {
                tmpBuilder.Append(capacity).Append(",");
            }
            string tmpStringArray = tmpBuilder.ToString();
            tmpBuilder.Remove(0, tmpBuilder.Length);
            return string.Format("{0} {1} {2}", 
                Type, LevelCount, tmpStringArray);
        }

        private enum EntryColumns
        {
            Type = 0,
            LevelCount = 1,
            LevelSpecificDataStart = 2
        }
    }
}
