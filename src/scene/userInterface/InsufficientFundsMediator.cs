/*
 * Fills the insufficient-funds popup when it registers and routes its buttons. It reads the
 * selected purchasable from PurchaseModel and shows how much of its currency is missing. It also
 * shows the special-currency price of covering that gap. The view's events stay hooked until
 * removal. Buy dispatches ConfirmSpecialCurrencyPurchaseSignal. Close dispatches
 * SpecialCurrencyPurchaseCancelledSignal and then hides the InsufficientFunds state. Button sounds
 * pass through PlaySoundTypeSignal.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class InsufficientFundsMediator : Mediator
    {
        [Inject]
        public InsufficientFundsView View { get; set; }
        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }
        [Inject]
        public SpecialCurrencyPurchaseCancelledSignal SpecialCurrencyPurchaseCancelledSignal { get; set; }
        [Inject]
        public ConfirmSpecialCurrencyPurchaseSignal ConfirmSpecialCurrencyPurchaseSignal { get; set; }
        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void OnRegister()
        {
            CurrencyType currencyType = PurchaseModel.SelectedPurchasable.CurrencyType;
            int ownedAmount = CurrencySetModel.GetCurrencyAmount(currencyType);
            // The gap between the owned amount and the price; for example, owning 30 with a price
            // of 100 gives 70.
            int missingAmount = UnityEngine.Mathf.Abs(ownedAmount - PurchaseModel.SelectedPurchasable.Price);
                
            View.SetMissingCurrencyNameAndAmount(currencyType.ToString(), missingAmount);
            // The price shown is the model's special-currency amount, not the missing amount
            // computed above.
            View.SetPrice(PurchaseModel.NecessarySpecialCurrencyAmount);
            View.SetCurrencyIcon(CurrencySetModel.GetIcon(CurrencySetModel.SpecialCurrencyType, false));
            View.BuyButtonClickSignal += HandleBuyButtonClickSignal;
            View.CloseButtonClickSignal += HandleCloseButtonClickSignal;
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.BuyButtonClickSignal -= HandleBuyButtonClickSignal;
            View.CloseButtonClickSignal -= HandleCloseButtonClickSignal;
            View.ButtonClicked -= HandleSound;
        }

        private void HandleBuyButtonClickSignal()
        {
            ConfirmSpecialCurrencyPurchaseSignal.Dispatch();
        }

        private void HandleCloseButtonClickSignal()
        {
            SpecialCurrencyPurchaseCancelledSignal.Dispatch();
            UIController.Hide(UserInterfaceStateType.InsufficientFunds);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
