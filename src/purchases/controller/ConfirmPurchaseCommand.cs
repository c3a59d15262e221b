/*
 * Completes the selected purchase. It deducts the price in the purchasable's currency, dispatches
 * PurchaseConfirmedSignal so PurchaseController runs the purchase callback, then sends an HTTP
 * update request. When nothing is selected, it dispatches PurchaseFailedSignal instead, which
 * PurchaseController uses to remove its listeners.
 */
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.http;
using strange.extensions.command.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ConfirmPurchaseCommand : Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public CurrencyReduceAmountSignal CurrencyReduceAmountSignal { get; set; }

        [Inject]
        public PurchaseConfirmedSignal PurchaseConfirmedSignal { get; set; }

        [Inject]
        public PurchaseFailedSignal PurchaseFailedSignal { get; set; }

        [Inject]
        public HttpService HttpService { get; set; }

        public override void Execute()
        {
            IPurchasable purchasable = this.PurchaseModel.SelectedPurchasable;
            if (purchasable != null)
            {
                CurrencyReduceAmountSignal.Dispatch(purchasable.CurrencyType, purchasable.Price);
                this.PurchaseConfirmedSignal.Dispatch();
                HttpService.Request("update_homesite");
            }
            else
            {
                this.PurchaseFailedSignal.Dispatch();
            }
        }
    }
}
