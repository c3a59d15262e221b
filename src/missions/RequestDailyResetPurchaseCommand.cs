/*
 * Buys a daily quest reset for the configured ruby cost by passing a Purchase to the purchase
 * controller, with RequestDailyResetSignal attached to that purchase.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using strange.extensions.command.impl;

namespace jalnemex.strategy.missions
{
	public class RequestDailyResetPurchaseCommand : Command
	{
		
		#region Fields
		[Inject]
		public PurchaseController PurchaseController { get; set; }
		
		[Inject]
		public Config Config { get; set; }
		
		[Inject]
		public RequestDailyResetSignal RequestDailyResetSignal { get; set; }
		#endregion
		
		#region Public functions
		public override void Execute()
		{
			Purchase purchase = new Purchase(CurrencyType.Ruby, Config.General.QuestsDailyResetCost, RequestDailyResetSignal);
			PurchaseController.Purchase(purchase);
		}
		#endregion
	}
}
