/*
 * Config record that links a storage's entity and currency type to a capacity map and a dialog
 * type.
 */
using jalnemex.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.storage
{
	public class StorageConfigEntry : IHaveID
	{
		public IReadOnlyDictionary<int, int> Capacity;
		public StorageTypeEntry Entry;
		public DialogType DialogType;

		public int ID { get; set; }

		public StorageConfigEntry() {}
	}
}
