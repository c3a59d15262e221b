/*
 * Recomputes the combined storage state for one currency. It dispatches
 * StorageSetEnteredStateSignal only when the new state differs from the previous one. Currencies
 * not yet in CombinedStateTypes are skipped and get no combined state from this command.
 */
using jalnemex.strategy.currency;

using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.storage {
	public class UpdateStorageCombinedStateTypesCommand : Command {
		[Inject]
		public StorageSetModel              StorageSetModel { get; set; }
		
		[Inject]
		public CurrencyType                 CurrencyType { get; set; }
		
		[Inject]
		public StorageSetEnteredStateSignal StorageSetEnteredStateSignal { get; set; }
		
		public override void Execute () {
			if (StorageSetModel.CombinedStateTypes.ContainsKey (CurrencyType)) {
				// Read before CacheCombinedStates replaces it, so a change can be detected.
				StorageStateType oldState   = StorageSetModel.CombinedStateTypes[CurrencyType];
				
				StorageSetModel.CacheCombinedStates (CurrencyType);
				
				if (oldState != StorageSetModel.CombinedStateTypes [CurrencyType]) {
					StorageSetEnteredStateSignal.Dispatch (CurrencyType, StorageSetModel.CombinedStateTypes [CurrencyType]);
				}
			}
		}
	}
}
