/*
 * Refreshes combined storage capacities after one entity changes, but only when the entity's type
 * is in StorageSetModel.EntityTypes. It snapshots the combined capacities and recomputes them from
 * all entity instances. It then dispatches StorageCapacityChangedSignal for each currency whose
 * total moved, and dispatches SaveStorageSetModelSignal once if any did.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using UnityEngine;

using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.storage {
	public class UpdateStorageCombinedCapacitiesCommand : Command {
		[Inject]
		public EntitySetModel                EntitySetModel { get; set; }
		
		[Inject]
		public StorageSetModel               StorageSetModel { get; set; }
		
		[Inject]
		public int                           EntityID { get; set; }
		
		[Inject]
		public StorageCapacityChangedSignal  StorageCapacityChangedSignal { get; set; }
		
		[Inject]
		public SaveStorageSetModelSignal     SaveStorageSetModelSignal { get; set; }
		
		public override void Execute () {
			// Logs a warning each time the command runs.
			Debug.LogWarning("UpdateStorageCombinedCapacitiesCommand");
			
			EntityType   entityType = EntitySetModel.GetEntityModelByID (EntityID).Type;
			// Changes to non-storage entities skip the recompute entirely.
			if(StorageSetModel.EntityTypes.Contains(entityType)) {
				bool     modelHasBeenChanged  = false;
				// Snapshot taken before the recompute overwrites the totals.
				Dictionary<CurrencyType, int> oldCapacities = new Dictionary<CurrencyType, int>(StorageSetModel.CombinedCapacities);
				
				StorageSetModel.CacheCombinedCurrencyCapacities (EntitySetModel.EntityInstances);
				
				foreach (KeyValuePair<CurrencyType, int> capacity in StorageSetModel.CombinedCapacities) {
					if (capacity.Value != oldCapacities [capacity.Key]) {
						Debug.Log("_storageCapacityChanged("+capacity.Key+", "+capacity.Value+")");
						StorageCapacityChangedSignal.Dispatch (capacity.Key, capacity.Value);
						modelHasBeenChanged = true;
					}
				}
				
				// A single save covers all changed currencies.
				if (modelHasBeenChanged) {
					SaveStorageSetModelSignal.Dispatch ();
				}
			}
		}
	}
}
