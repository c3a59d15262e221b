/*
 * Spreads the total amount of one currency across its storage buildings in proportion to their
 * capacities, then tells each storage which fill state to move to. Each storage's capacity comes
 * from its level's config entry, raised by research and then by VIP bonuses. Its share is that
 * capacity times the overall fill ratio, capped at the capacity. A normalized-amount signal fires
 * only when a storage's amount changes; a state-transition signal fires for every storage with a
 * config entry.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.currency;
using UnityEngine;
using jalnemex.core.collections;
using jalnemex.strategy.vip;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.storage {
	public class DivideCurrencyBetweenStoragesCommand : Command {
		[Inject]
		public CurrencySetModel                       CurrencySetModel { get; set; }

		[Inject]
		public EntitySetModel                         EntitySetModel { get; set; }

		[Inject]
		public StorageSetModel                        StorageSetModel { get; set; }
        
		[Inject]
		public ResearchService                        ResearchService { get; set; }

		[Inject]
		public VipService                             VipService { get; set; }

		[Inject]
		public CurrencyType                           CurrencyType { get; set; }

		[Inject]
		public ExecuteStorageStateTransitionSignal    ExecuteStorageStateTransitionSignal { get; set; }
		
		[Inject]
		public NormalizedStorageAmountChangedSignal   StorageAmountChangedSignal { get; set; }

		[Inject]
		public StorageService 						  StorageService { get; set; }

		public override void Execute () {
			List<StorageMutableModel> storageCollection         = StorageSetModel.GetStorageModelsByCurrencyType (CurrencyType, EntitySetModel.EntityInstances);
			int                 totalCapacity   = StorageSetModel.GetCombinedCapacity (CurrencyType);
			
			int                 actualAmount    = CurrencySetModel.GetCurrencyAmount (CurrencyType);
			bool                isFull          = StorageSetModel.IsAllCurrencyStorageFull (CurrencyType, EntitySetModel.EntityInstances);
			
			foreach (StorageMutableModel storage in storageCollection) {
				EntityMutableModel  mutableEntity           = EntitySetModel.GetEntityModelByID (storage.ID);
				int                 instanceLevel           = mutableEntity.Level;
				EntityType          instanceType            = mutableEntity.Type;
				
				StorageConfigEntry  currencyStorageData     = StorageService.GetStorageDescription (instanceType, CurrencyType);
				
				// Storages whose type has no config entry for this currency are left untouched and
				// get no signals.
				if(currencyStorageData != null) {
					// The level's base capacity is increased by research first, then the result by
					// VIP.
					int                 maxStorageCapacity      = VipService.GetIncreasedStorageCapacity (ResearchService.GetIncreasedStorageCapacity (currencyStorageData.Capacity.TryGet (instanceLevel)));
					
					// The share uses the combined capacity and total amount read before the loop.
					int accumulatedAmount = GetStorageAmount (maxStorageCapacity, (float)totalCapacity, (float)actualAmount);
					// Holds the amount before the update, for the change check below.
					float normalizedAmount = storage.Amount;
					storage.Amount = Mathf.Min (accumulatedAmount, maxStorageCapacity);
					
					if(normalizedAmount != storage.Amount)
						StorageAmountChangedSignal.Dispatch (storage.ID, CurrencyType, storage.Amount/((float)maxStorageCapacity));
					
					// A share of zero or less means the storage should become empty.
					StorageCommandType command              = StorageCommandType.ToEmpty;
			
					if (accumulatedAmount > 0) {
						int currenciesSum = CurrencySetModel.GetCurrencyAmount (CurrencyType);
						
						// ToFull needs both this storage's share to reach its capacity and the
						// currency total to be at least the combined capacity; otherwise the
						// result is ToPartiallyFilled. For example, capacity 1000, share 1000,
						// combined 4000 and total 4000 gives ToFull.
						command = (accumulatedAmount >= maxStorageCapacity && totalCapacity <= currenciesSum) ? StorageCommandType.ToFull : StorageCommandType.ToPartiallyFilled;
					}
					
					ExecuteStorageStateTransitionSignal.Dispatch (storage.ID, CurrencyType, command);
				}
			}
		}

		/// <summary>
		/// Works out storageCapacity × totalAmount / totalCapacity by another route. For example,
		/// storage 1000, combined 4000 and amount 1000 give free space 0.75, 750 free, and 250
		/// returned after rounding.
		/// </summary>
		public int GetStorageAmount (float storageCapacity, float totalCapcity, float totalAmount) {
			float freeSpace         = (totalCapcity - totalAmount) / totalCapcity;
			float storageAmount     = freeSpace * storageCapacity;
			return Mathf.RoundToInt (storageCapacity - storageAmount);
		}
	}
}
