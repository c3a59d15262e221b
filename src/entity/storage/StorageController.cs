/*
 * The capacity refresh of UpdateStorageCombinedCapacitiesCommand as a plain method that takes the
 * entity ID. If the entity's type is a storage type, it snapshots combined capacities, recomputes
 * them, and signals each currency whose total changed. It requests one save if any total changed.
 * Entities of other types change nothing.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using UnityEngine;
using Exception = System.Exception;

namespace jalnemex.strategy.entity.storage {
	public class StorageController {
		
		[Inject]
		public EntitySetModel                EntitySetModel { get; set; }
		
		[Inject]
		public StorageSetModel               StorageSetModel { get; set; }
		
		[Inject]
		public StorageCapacityChangedSignal  StorageCapacityChangedSignal { get; set; }
		
		[Inject]
		public SaveStorageSetModelSignal     SaveStorageSetModelSignal { get; set; }
		
		public void UpdateStorageCombinedCapacitiesCommand (int entityId) {
			// Logs a warning on every call, whatever the entity type.
			Debug.LogWarning("UpdateStorageCombinedCapacitiesCommand");
			
			EntityType   entityType = EntitySetModel.GetEntityModelByID (entityId).Type;
			if(StorageSetModel.EntityTypes.Contains(entityType)) {
				bool     modelHasBeenChanged  = false;
				// A copy is needed because the recompute overwrites CombinedCapacities.
				Dictionary<CurrencyType, int> oldCapacities = new Dictionary<CurrencyType, int>(StorageSetModel.CombinedCapacities);
				
				StorageSetModel.CacheCombinedCurrencyCapacities (EntitySetModel.EntityInstances);
				
				foreach (KeyValuePair<CurrencyType, int> capacity in StorageSetModel.CombinedCapacities) {
					if (capacity.Value != oldCapacities [capacity.Key]) {
						Debug.Log("_storageCapacityChanged("+capacity.Key+", "+capacity.Value+")");
						StorageCapacityChangedSignal.Dispatch (capacity.Key, capacity.Value);
						modelHasBeenChanged = true;
					}
				}
				
				// Only one save is requested, however many currencies changed.
				if (modelHasBeenChanged) {
					SaveStorageSetModelSignal.Dispatch ();
				}
			}
		}
	}
}
