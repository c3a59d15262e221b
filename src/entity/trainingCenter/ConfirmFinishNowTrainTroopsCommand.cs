/*
 * Finishes troop training at once. It gathers the troop contracts into a pooled list along with
 * their total remaining time, then either finishes them free or starts a ruby purchase priced from
 * that time. Both paths hand the list on through FinishArmyTroopsPuchaseConfirmedSignal, and the
 * list returns to the pool at the end.
 */
using jalnemex.core.pools;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.missions;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class ConfirmFinishNowTrainTroopsCommand : Command
	{
		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public TimeConversionSetModel TimeConversionSetModel { get; set; }

		[Inject]
		public Telemetry Telemetry { get; set; }

		[Inject]
		public FinishArmyTroopsPuchaseConfirmedSignal FinishArmyTroopsPuchaseConfirmedSignal { get; set; }

		[Inject]
		public PurchaseController PurchaseController { get; set; }

		[Inject]
		public VipService VipService { get; set; } 

		[Inject]
		public Quests Quests { get; set; }

		public ConfirmFinishNowTrainTroopsCommand()
		{
		}

		public override void Execute()
		{
			var list = ListPool<Contract>.Allocate();
			float troopTimeInSeconds = ContractService.GetTroopContractsTime(list);
			
			// The finish is free only when the quest state allows it and the remaining time fits
			// the VIP free window, for example 40 s left with a 60 s window. Zero time left also
			// takes this branch when the flag is set.
			if (Quests.NeedState.FreeTrainTroops && troopTimeInSeconds <= VipService.GetFreeFinishSeconds())
			{
				FinishArmyTroopsPuchaseConfirmedSignal.Dispatch(list);
			}
			else if (troopTimeInSeconds > 0f)
			{
				int currencyAmount = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(troopTimeInSeconds);
				Purchase purchase = new Purchase(CurrencyType.Ruby, currencyAmount, FinishArmyTroopsPuchaseConfirmedSignal, list);
				PurchaseController.Purchase(purchase);
				Telemetry.EventGemsTroopFinish(currencyAmount);
			}
			ListPool<Contract>.Free(ref list);
		}
	}
}
