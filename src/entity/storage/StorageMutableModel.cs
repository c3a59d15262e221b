/*
 * Holds one storage's entity ID, currency and fill state, and maps it to and from a string row
 * whose columns follow EntryColumns: ID, currency name, state name. The two row serializers differ
 * only in the state column: one writes the current state, and the other always writes Empty.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;
using UnityEngine;
using ISerializer = jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.entity.storage.StorageMutableModel, string[]>;

namespace jalnemex.strategy.entity.storage
{
	public class StorageMutableModel
	{
		public int ID { get; private set; }
		public CurrencyType CurrencyType { get; private set; }
		public float Amount { get; set; }
		public StorageStateType StateType { get; set; }

		public StorageMutableModel(int id, CurrencyType type)
		{
			ID = id;
			CurrencyType = type;
			StateType = StorageStateType.Empty;
		}

		/// <summary>
		/// Only the ID and currency columns are read. A row-built model always starts Empty,
		/// whatever its state column holds.
		/// </summary>
		public StorageMutableModel(string[] entry, EnumParser parser)
		{
			ID = int.Parse(entry[(int)EntryColumns.ID]);
			CurrencyType = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.Type]);
			StateType = StorageStateType.Empty;
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2}", ID, CurrencyType, StateType);
		}

		/// <summary>
		/// Column positions shared by the reading constructor and the order of the serializers'
		/// output.
		/// </summary>
		private enum EntryColumns
		{
			ID,
			Type,
			StateType,
		}
	}

	public class StorageMutableModelSerializer : ISerializer
	{
		public string[] Serialize(StorageMutableModel instance)
		{
			return new[]
			{
				instance.ID.ToString(),
				instance.CurrencyType.ToString(),
				instance.StateType.ToString()
			};
		}
	}
	
	public class StorageDefaultMutableModelSerializer : ISerializer
	{
		public string[] Serialize(StorageMutableModel instance)
		{
			return new[]
			{
				instance.ID.ToString(),
				instance.CurrencyType.ToString(),
				StorageStateType.Empty.ToString()
			};
		}
	}

	public class StorageMutableSetModelSerializer : SetModelSerializer<StorageMutableModel>
	{
	}
}
