/*
 * Covers a shortfall with the special currency. It deducts NecessarySpecialCurrencyAmount,
 * dispatches SpecialCurrencyPurchaseConfirmedSignal, records telemetry and hides the
 * insufficient-funds screen. It reads SelectedPurchasable and the needed amount from
 * PurchaseModel, which PurchaseController.BeginSpecialCurrencyPurchase sets. So it must run while
 * a purchasable is still selected, or reading its currency fails.
 */
using jalnemex.strategy.currency;
using strange.extensions.command.impl;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.telemetry;

namespace jalnemex.strategy.purchases.controller
{
    public class ConfirmSpecialCurrencyPurchaseCommand : Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public CurrencyReduceAmountSignal CurrencyReduceAmountSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public SpecialCurrencyPurchaseConfirmedSignal SpecialCurrencyPurchaseConfirmedSignal { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            int purchaseNecessarySpecialCurrencyAmount = PurchaseModel.NecessarySpecialCurrencyAmount;
            CurrencyType specialCurrencyType = CurrencySetModel.SpecialCurrencyType;
            CurrencyReduceAmountSignal.Dispatch(specialCurrencyType, purchaseNecessarySpecialCurrencyAmount);
            SpecialCurrencyPurchaseConfirmedSignal.Dispatch();

            CurrencyType purchaseCurrencyType = PurchaseModel.SelectedPurchasable.CurrencyType;
            int currencyAmount = CurrencySetModel.GetCurrencyAmount(purchaseCurrencyType);
            // The absolute gap between the held amount and the price. For example, holding 300
            // against a price of 500 gives 200.
            int amountSpent = UnityEngine.Mathf.Abs(currencyAmount - PurchaseModel.SelectedPurchasable.Price);

            Telemetry.EventGemsResourcePurchase(purchaseCurrencyType, amountSpent, PurchaseModel.NecessarySpecialCurrencyAmount);
            UIController.Hide(UserInterfaceStateType.InsufficientFunds);
        }
    }
}
