/*
 * Parses one CSV row describing how an entity type upgrades: currency, refund part and instant
 * discount, and for each level a price and a time in minutes. The constructor reads everything
 * once. The getters then index those per-level lists by zero-based level and return 0 outside the
 * range, and IsMaxLevelReached compares a level to the count.
 */
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.entity.upgrade
{
    public class EntityUpgradeImmutableModel
	{
        #region Enums

        /// <summary>
        /// Enum with the columns that represent immutable data in the CSV.
        /// </summary>
        private enum EntryColumns
        {
            /// <value>The type of the entity.</value>
            EntityType,

            /// <value>The level for description.</value>
            LevelCount,

            /// <value>The currency type for upgrade.</value>
            CurrencyType,

            /// <value>The refund currency percentage after build.</value>
            RefundedPart,

            /// <summary>
            /// Column 4, parsed as an invariant-culture float; the per-level data follows from
            /// column 5.
            /// </summary>
            InstantDiscount,

            /// <value>The level specific data start.</value>
            LevelSpecificDataStart
        }

        #endregion

        #region Constructor

		/// <summary>
		/// Prices fill LevelCount columns starting at column 5, and times fill the next LevelCount
		/// columns; with a level count of 2, prices come from columns 5 and 6 and times from
		/// columns 7 and 8.
		/// </summary>
		public EntityUpgradeImmutableModel(string[] entry, EnumParser parser)
		{
			EntityType = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.EntityType]);
			LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);
			CurrencyType = parser.GetEnumElementFromName<currency.CurrencyType>(entry[(int)EntryColumns.CurrencyType]);
			// Parsed with the invariant culture, so decimals in the CSV use a point on any device.
			RefundedPart = float.Parse(entry[(int)EntryColumns.RefundedPart], CultureInfo.InvariantCulture);
            InstantDiscount = float.Parse(entry[(int)EntryColumns.InstantDiscount], CultureInfo.InvariantCulture);

            int startValueIndex = (int)EntryColumns.LevelSpecificDataStart;
			UpgradePrices = new List<int>();
			for(int i=0; i< LevelCount; ++i)
			{
				UpgradePrices.Add(int.Parse(entry[startValueIndex + i]));
			}

            // Moves past the price block so the time loop starts right after it.
            startValueIndex += LevelCount;
            UpgradeTimesInMinutes = new List<float>();
            for (int i = 0; i < LevelCount; ++i)
            {
                UpgradeTimesInMinutes.Add(float.Parse(entry[startValueIndex + i], CultureInfo.InvariantCulture));
            }
		}
        #endregion // Constructor

        #region Private properties

        private int LevelCount { get; set;}

        #endregion // Private properties

        #region Properties

        public EntityType EntityType { get; private set; }

        public currency.CurrencyType CurrencyType { get; private set; }

        public float RefundedPart { get; private set; }

        public float InstantDiscount { get; private set; }

        public int LevelMax
        {
            get
            {
                return LevelCount;
            }
        }
        public List<int> UpgradePrices { get; set; }

        public List<float> UpgradeTimesInMinutes { get; set;}

        #endregion // Properties

        #region Public functions
        /// <summary>
        /// True only for a level exactly equal to the level count: with 3 levels, a level of 3 is
        /// maxed while 2 is not.
        /// </summary>
        public bool IsMaxLevelReached(int level)
        {
            return level == LevelMax;
        }

        public int GetUpgradePrice(int level)
        {
            return (level >= 0 && level < LevelMax) ? UpgradePrices[level] : 0;
        }

        public float GetUpgradeTime(int level)
        {
            return (level >= 0 && level < LevelMax) ? UpgradeTimesInMinutes[level] : 0;
        }

        /// <summary>
        /// Converts minutes to seconds, so 1.5 minutes gives 90 seconds; out-of-range levels give
        /// 0.
        /// </summary>
        public float GetUpgradeTimeInSeconds(int level)
        {
            return GetUpgradeTime(level) * 60f;
        }

        #endregion // Public functions
    } // class EntityUpgradeImmutableModel
}
