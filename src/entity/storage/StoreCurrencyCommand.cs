/*
 * Adds an incoming amount of one currency to the player's total, capped at the combined storage
 * capacity, then requests a currency save.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.currency;
using UnityEngine;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.storage {
	
	public class StoreCurrencyCommand : Command {
		[Inject]
		public CurrencySetModel                CurrencySetModel { get; set; }

		[Inject]
		public StorageSetModel                StorageSetModel { get; set; }

		[Inject]
		public int                            Amount { get; set; }

		[Inject]
		public CurrencyType                   CurrencyType { get; set; }
		
		[Inject]
		public SaveCurrencySetModelSignal 	SaveCurrencySetModelSignal { get; set; }
		
		public override void Execute () {
			Debug.Log ("StoreCurrencyCommand::Execute");
			int     totalCapacity       = StorageSetModel.GetCombinedCapacity (CurrencyType);
			int     totalAmount         = CurrencySetModel.CurrencyInstances[CurrencyType].Amount;
			// sum is how far the new total would exceed capacity. For example, capacity 1000, held
			// 900 and incoming 300 give sum 200, so 100 is stored and the total reaches 1000. When
			// sum is 0 or less, the whole amount is stored.
			int     sum                 = totalAmount + Amount - totalCapacity;
			// If the amount already held is above capacity nothing is stored.
			int     amountToBeStored    = sum > 0 ? Mathf.Max (0, Amount - sum) : Amount;
			
			CurrencySetModel.CurrencyInstances [CurrencyType].Amount += amountToBeStored;
			
			// The save is requested even when nothing was stored.
			SaveCurrencySetModelSignal.Dispatch ();
		}
	}
}
