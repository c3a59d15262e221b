/*
 * Applies one state-machine command to the storage model for an entity and currency. If the
 * storage's state changed, it dispatches an exited signal for the old state and an entered signal
 * for the new one. If the index is negative or beyond Instances, nothing happens.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.entity.storage {
	public class ExecuteStorageStateTransitionCommand : Command {
		[Inject]
		public StorageSetModel                storageSetModel { get; set; }

		[Inject]
		public int                            entityID { get; set; }

		[Inject]
		public CurrencyType                   currencyType { get; set; }

		[Inject]
		public StorageCommandType             storageCommandType { get; set; }

		[Inject]
		public StorageEnteredStateSignal      storageEnteredStateSignal { get; set; }

		[Inject]
		public StorageExitedStateSignal       storageExitedStateSignal { get; set; }

		public override void Execute () {
			int storageModelIndex                   = storageSetModel.GetStorageModelIndex (entityID, currencyType);
			if (storageModelIndex >= 0 && storageModelIndex < storageSetModel.Instances.Count) {
				// Read before the transition so a change can be detected afterwards.
				StorageStateType oldStateType = storageSetModel.Instances [storageModelIndex].StateType;
				storageSetModel.ExecuteStorageStateTransition (entityID, currencyType, storageCommandType);
				
				StorageStateType newStateType = storageSetModel.Instances [storageModelIndex].StateType;

				if (oldStateType != newStateType) {
					// if state type has been changed, just let the states know, so new current streams can initiate

					storageExitedStateSignal.Dispatch (entityID, oldStateType);
					storageEnteredStateSignal.Dispatch (entityID, newStateType);
				}
			}
		}
		
	}
}
