/*
 * Closes the insufficient-funds popup and then dispatches SpecialCurrencyPurchaseCancelledSignal.
 * A retained BeginSpecialCurrencyPurchaseCommand listens for that signal to run its Cancelled hook
 * and release itself.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;

namespace jalnemex.strategy.purchases.controller
{
    public class CancelSpecialCurrencyPurchaseCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public SwitchPopupSignal SwitchPopupSignal { get; set; }

        [Inject]
        public SpecialCurrencyPurchaseCancelledSignal SpecialCurrencyPurchaseCancelledSignal { get; set; }

        public override void Execute()
        {
            SwitchPopupSignal.Dispatch(UserInterfaceCommandType.CloseInsufficientFunds);

            // The popup is closed first, so it is already gone when the cancellation listeners
            // run.
            SpecialCurrencyPurchaseCancelledSignal.Dispatch();
        }
    }
}
