/*
 * Base for the special-currency purchase commands. It checks the special-currency balance against
 * the amount stored in PurchaseModel and, when the balance covers it, keeps the command alive
 * while it waits for outcome signals. A special-currency confirmation is turned into
 * ConfirmPurchaseSignal; PurchaseConfirmedSignal then runs the subclass's Confirmed, and
 * cancellation or failure run Cancelled or Failed. Each of those three outcomes removes all four
 * listeners and releases the command, so one retained command handles one outcome.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;

namespace jalnemex.strategy.purchases.controller
{
    public abstract class BeginSpecialCurrencyPurchaseCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public SwitchPopupSignal SwitchPopupSignal { get; set; }

        [Inject]
        public SpecialCurrencyPurchaseCancelledSignal SpecialCurrencyPurchaseCancelledSignal { get; set; }

        [Inject]
        public SpecialCurrencyPurchaseConfirmedSignal SpecialCurrencyPurchaseConfirmedSignal { get; set; }

        [Inject]
        public ConfirmPurchaseSignal ConfirmPurchaseSignal { get; set; }

        [Inject]
        public CancelPurchaseSignal CancelPurchaseSignal { get; set; }

        [Inject]
        public FailPurchaseSignal FailPurchaseSignal { get; set; }

        [Inject]
        public NotEnoughFundsSignal NotEnoughFundsSignal { get; set; }

        [Inject]
        public PurchaseConfirmedSignal PurchaseConfirmedSignal { get; set; }

        [Inject]
        public PurchaseFailedSignal PurchaseFailedSignal { get; set; }

        public override void Execute()
        {
            int specialCurrencyAmount = PurchaseModel.NecessarySpecialCurrencyAmount;

            // A zero or negative amount ends the command at once without retaining it, so no
            // listeners are added.
            if (specialCurrencyAmount > 0)
            {
                CurrencyType specialCurrencyType = CurrencySetModel.SpecialCurrencyType;

                int currencyAmount = CurrencySetModel.GetCurrencyAmount(specialCurrencyType);

                // For example, a balance of 50 against a required 30 is enough, while 20 against
                // 30 is not.
                bool enoughFunds = currencyAmount >= specialCurrencyAmount;

                if (enoughFunds)
                {
                    // Listeners are attached before the dispatch below, so a reply raised
                    // synchronously during that dispatch is still caught.
                    Subscribe();

                    NotEnoughFundsSignal.Dispatch();
                }
                else
                {
                    // With too little special currency, the shop's currency popup is opened
                    // instead and the command ends unretained.
                    SwitchPopupSignal.Dispatch(UserInterfaceCommandType.OpenShopCurrency);
                }
            }
        }

        private void Subscribe()
        {
            // Retain keeps the command from finishing when Execute returns; Unsubscribe later
            // calls Release to end it.
            Retain();

            SpecialCurrencyPurchaseCancelledSignal.AddListener(OnCancel);
            SpecialCurrencyPurchaseConfirmedSignal.AddListener(OnSuccess);
            PurchaseConfirmedSignal.AddListener(OnConfirm);
            PurchaseFailedSignal.AddListener(OnFailed);
        }

        private void Unsubscribe()
        {
            SpecialCurrencyPurchaseCancelledSignal.RemoveListener(OnCancel);
            SpecialCurrencyPurchaseConfirmedSignal.RemoveListener(OnSuccess);
            PurchaseConfirmedSignal.RemoveListener(OnConfirm);
            PurchaseFailedSignal.RemoveListener(OnFailed);
            // Release comes last, after every listener is removed, so a finished command gets no
            // further callbacks.
            Release();
        }

        private void OnCancel()
        {
            Cancelled();
            Unsubscribe();
        }

        /// <summary>
        /// A special-currency success does not end the command. It only dispatches
        /// ConfirmPurchaseSignal and keeps waiting for PurchaseConfirmedSignal or
        /// PurchaseFailedSignal.
        /// </summary>
        private void OnSuccess()
        {
            ConfirmPurchaseSignal.Dispatch();
        }

        private void OnConfirm()
        {
            // Confirmed runs before Unsubscribe, so the subclass dispatches while the command is
            // still retained.
            Confirmed();
            Unsubscribe();
        }

        private void OnFailed()
        {
            Failed();
            Unsubscribe();
        }

        /// <summary>
        /// Overridable hooks that by default forward to the general cancel and fail signals.
        /// </summary>
        public virtual void Cancelled()
        {
            CancelPurchaseSignal.Dispatch();
        }

        public virtual void Failed()
        {
            FailPurchaseSignal.Dispatch();
        }

        /// <summary>
        /// Each subclass dispatches its own confirmed signal with its injected payload here.
        /// </summary>
        public abstract void Confirmed();
    }
}
