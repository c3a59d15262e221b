/*
 * Recomputes combined storage capacities from all entity instances. It then dispatches
 * StorageCapacityChangedSignal for each currency whose total differs from the snapshot taken
 * beforehand. Unlike UpdateStorageCombinedCapacitiesCommand, it neither checks an entity type nor
 * requests a save.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;

using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.storage {

	public class RefreshStorageCombinedCapacitiesCommand : Command {
		[Inject]
		public EntitySetModel                EntitySetModel { get; set; }
		
		[Inject]
		public StorageSetModel               StorageSetModel { get; set; }
		
		[Inject]
		public StorageCapacityChangedSignal  StorageCapacityChangedSignal { get; set; }
		
		public override void Execute () {
			// A copy is taken because the recompute overwrites CombinedCapacities.
			Dictionary<CurrencyType, int> oldCapacities = new Dictionary<CurrencyType, int>(StorageSetModel.CombinedCapacities);
			
			StorageSetModel.CacheCombinedCurrencyCapacities (EntitySetModel.EntityInstances);
			
			foreach (KeyValuePair<CurrencyType, int> capacity in StorageSetModel.CombinedCapacities) {
				if (capacity.Value != oldCapacities [capacity.Key]) {
					StorageCapacityChangedSignal.Dispatch (capacity.Key, capacity.Value);
				}
			}
		}
	}
}
