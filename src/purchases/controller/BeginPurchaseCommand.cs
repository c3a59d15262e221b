/*
 * The shared first step of a purchase. It compares the player's balance and combined storage
 * capacity with the price, then picks one of three paths: ask for confirmation, switch to a
 * special-currency purchase, or raise a storage-limit alert. On the confirmation path the command
 * retains itself and waits for whichever confirmed or failed signal comes first, passes it to the
 * subclass, then removes both listeners and releases itself.
 */
using System.Collections.Generic;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.alerts;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.storage;
using strange.extensions.command.impl;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public abstract class BeginPurchaseCommand : Command
    {
        [Inject]
        public IPurchasable Purchasable { get; set; }
        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }
        [Inject]
        public StorageSetModel StorageSetModel { get; set; }
        [Inject]
        public ConfirmPurchaseSignal ConfirmPurchaseSignal { get; set; }
        [Inject]
        public PurchaseConfirmedSignal PurchaseConfirmedSignal { get; set; }
        [Inject]
        public PurchaseFailedSignal PurchaseFailedSignal { get; set; }
        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        /// <summary>
        /// Suppose the price is 500. With 600 held, the purchase goes to confirmation. With 300
        /// held and capacity 1000, it goes to a special-currency purchase. With 300 held and
        /// capacity 400, an alert is shown. Ruby prices never reach the alert.
        /// </summary>
        public override void Execute()
        {
            int currencyAmount = CurrencySetModel.GetCurrencyAmount(Purchasable.CurrencyType);
            int currencyCapacity = StorageSetModel.GetCombinedCapacity(Purchasable.CurrencyType);

            if (currencyAmount >= Purchasable.Price)
            {
                Subscribe();
                ConfirmPurchaseSignal.Dispatch();
            }
            else if (currencyCapacity >= Purchasable.Price ||  Purchasable.CurrencyType == CurrencyType.Ruby)
            {
                BeginSpecialCurrencyPurchase();
            }
            else if (currencyCapacity < Purchasable.Price)
            {
                this.ConstructAlertMessageSignal.Dispatch(AlertMessageType.StorageLimitExceeded,
                    new List<object>());
            }
        }

        /// <summary>
        /// Retain keeps the command alive after Execute returns, until one of the two signals
        /// fires.
        /// </summary>
        private void Subscribe()
        {
            Retain();
            PurchaseConfirmedSignal.AddListener(OnConfirmed);
            PurchaseFailedSignal.AddListener(OnFailed);
        }

        /// <summary>
        /// Both listeners are removed before Release, so the second signal cannot reach a released
        /// command.
        /// </summary>
        private void Unsubscribe()
        {
            PurchaseConfirmedSignal.RemoveListener(OnConfirmed);
            PurchaseFailedSignal.RemoveListener(OnFailed);
            Release();
        }

        private void OnConfirmed()
        {
            Confirmed();
            Unsubscribe();
        }

        private void OnFailed()
        {
            Failed();
            Unsubscribe();
        }

        public abstract void BeginSpecialCurrencyPurchase();
        public abstract void Confirmed();
        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Failed() { }
    }
}
