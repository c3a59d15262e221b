/*
 * Holds one storage entity type's description parsed from a CSV row: its currency type and a
 * capacity for each level. GetCapacity and GetMaxCapacity read that per-level list, and ToString
 * flattens it for display.
 */
using System.Collections.Generic;
using System.Text;

namespace jalnemex.strategy.entity.storage
{
    public class StorageImmutableModel
	{
        #region Enums

        /// <summary>
        /// Enum with the columns that represent immutable data in the CSV.
        /// </summary>
        private enum EntryColumns
        {
            /// <value>The type of the entity.</value>
            EntityType,

            /// <value>The currency type the entity is dealing with.</value>
            CurrencyType,

            /// <value>The level for description.</value>
            LevelCount,

            /// <value>The level specific data start.</value>
            LevelSpecificDataStart
        }

        #endregion

		/// <summary>
		/// Columns are entity type, currency type and level count, then one capacity per level; a
		/// level count of 3 reads capacities from columns 3, 4 and 5. Too few columns throw
		/// IndexOutOfRangeException, and non-integer text throws FormatException.
		/// </summary>
		public StorageImmutableModel(string[] entry, EnumParser parser)
		{
			  this.EntityType = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.EntityType]);
			  CurrencyType = parser.GetEnumElementFromName<currency.CurrencyType>(entry[(int)EntryColumns.CurrencyType]);
        
			  LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);
			  int startValueIndex = (int)EntryColumns.LevelSpecificDataStart;
    
			  Capacities = new List<int>();
			  for (int i = 0; i < LevelCount; ++i)
			  {
				  Capacities.Add(int.Parse(entry[startValueIndex++]));
			  }
		}

		public EntityType EntityType { get; private set; }

        public currency.CurrencyType CurrencyType { get; private set; }

		private int LevelCount { get; set;}

        public List<int> Capacities { get; set; }

        #region Public functions
        /// <summary>
        /// Level is a zero-based index; outside 0 to LevelCount - 1 this returns 0.
        /// </summary>
        public int GetCapacity(int level)
        {
            return (level >= 0 && level < LevelCount) ? Capacities[level] : 0;
        }
        /// <summary>
        /// Produces the type, currency and level count, then the capacities joined with a trailing
        /// comma, such as "... 3 100,200,400,".
        /// </summary>
        public override string ToString()
        {
            var capacityStrings = new StringBuilder();
            
            foreach(float capacity in Capacities)
            {
                capacityStrings.Append(capacity).Append(",");
            }

            var capacities = capacityStrings.ToString();
            capacityStrings.Remove(0, capacityStrings.Length);
            
            return string.Format("{0} {1} {2} {3}", EntityType, CurrencyType,
                                 LevelCount, capacities);
        }
        #endregion // Public functions

        #region Internal functions

        /// <summary>
        /// Takes the last entry, which is the highest level's capacity; an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal int GetMaxCapacity()
        {
            return Capacities[Capacities.Count-1];
        }

        #endregion // Internal functions
    } // class StorageImmutableModel
}
