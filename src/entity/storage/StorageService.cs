/*
 * Looks up storage config entries in an injected repository keyed by entity and currency type. The
 * direct lookup goes through that owner key, while the other two methods scan the repository by
 * index and match on entity type alone.
 */
using System.Collections.Generic;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.storage
{
	public class StorageService
	{
		[Inject]
		public IComponentRepository<StorageConfigEntry, StorageTypeEntry> StorageConfigEntrys { get; set; }

		public StorageService() {}

		public StorageConfigEntry GetStorageDescription(EntityType entityType, CurrencyType currencyType)
		{
			return GetStorageDescription(new StorageTypeEntry
			{
				EntityType = entityType,
				CurrencyType = currencyType
			});
		}

		public StorageConfigEntry GetStorageDescription(StorageTypeEntry entry)
		{
			return StorageConfigEntrys.GetByOwner(entry);
		}

		/// <summary>
		/// Appends without clearing the buffer, so the caller's earlier contents stay. Returns true
		/// if any entry for the entity type was found.
		/// </summary>
		public bool GetStorageCurrencies(EntityType type, List<CurrencyType> buffer)
		{
			var found = false;

			for (var i = 0; i < StorageConfigEntrys.Count(); i++)
			{
				var config = StorageConfigEntrys[i];
				if (config.Entry.EntityType == type)
				{
					buffer.Add(config.Entry.CurrencyType);
					found = true;
				}
			}

			return found;
		}

		/// <summary>
		/// Returns the dialog of the first entry for the entity type, or None when there is none.
		/// </summary>
		public DialogType GetStorageFullDialog(EntityType type)
		{
			for (var i = 0; i < StorageConfigEntrys.Count(); i++)
			{
				var config = StorageConfigEntrys[i];
				if (config.Entry.EntityType == type)
				{
					return config.DialogType;
				}
			}

			return DialogType.None;
		}
	}
}
