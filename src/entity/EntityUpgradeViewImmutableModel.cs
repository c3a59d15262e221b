/*
 * Builds an upgrade view model from one parsed row: column 0 is the type name, column 1 the size
 * and column 2 the prefab path.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity
{
	public class EntityUpgradeViewImmutableModel
	{
		public EntityUpgradeViewImmutableModel(string[] entry, EnumParser parser)
		{
			Type = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.Type]);
			// int.Parse throws if the size column is not a whole number.
			Size = int.Parse(entry[(int)EntryColumns.Size]);
			PrefabPath = entry[(int)EntryColumns.PrefabPath];
		}

		#region Properties

		public EntityType Type { get; private set; }
		public int Size;
		public string PrefabPath;

		#endregion Properties

		#region Constants

		private enum EntryColumns
		{
			Type = 0,
			Size = 1,
			PrefabPath = 2
		}

		#endregion Constants
	}
}
