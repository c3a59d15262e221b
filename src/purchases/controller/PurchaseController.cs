/*
 * Routes a purchase request by the player's balance. With enough currency it listens for the
 * outcome and dispatches ConfirmPurchaseSignal. Otherwise, if storage could hold the price or the
 * currency is Ruby, it works out the special currency amount needed and shows a confirmation
 * screen or a shop tab; failing both, it raises a storage-limit alert. PurchaseModel carries the
 * shared state: SelectedPurchasable is set first and read by the later steps and by the confirm
 * commands. Listeners are added per purchase and removed by the success and failure handlers, and
 * the purchasable's callback is dispatched with its arguments on confirmation.
 */
using strange.extensions.command.impl;
using strange.extensions.injector;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using jalnemex.strategy.alerts;
using jalnemex.strategy.core;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.playerStash;

namespace jalnemex.strategy.purchases.controller
{
    public class PurchaseController
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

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

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public FailPurchaseSignal FailPurchaseSignal { get; set; }

        [Inject]
        public SpecialCurrencyPurchaseCancelledSignal SpecialCurrencyPurchaseCancelledSignal { get; set; }

        [Inject]
        public SpecialCurrencyPurchaseConfirmedSignal SpecialCurrencyPurchaseConfirmedSignal { get; set; }

        [Inject]
        public CancelPurchaseSignal CancelPurchaseSignal { get; set; }

        [Inject]
        public StashController StashController { get; set; }

        [Inject]
        public NotEnoughFundsSignal NotEnoughFundsSignal { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
        }

        /// <summary>
        /// For example, with 300 held, a price of 500 and storage of 1000, the second branch starts
        /// a special-currency purchase; with storage of 400 it raises StorageLimitExceeded instead.
        /// Ruby skips the storage check.
        /// </summary>
        public void Purchase(IPurchasable purchasable)
        {
            // Set before any dispatch, so ConfirmPurchaseCommand and the handlers below read this
            // purchasable.
            this.PurchaseModel.SelectedPurchasable = purchasable;
            int currencyAmount = CurrencySetModel.GetCurrencyAmount(purchasable.CurrencyType);
            int combinedStorageCapacity = StorageSetModel.GetCombinedCapacity(purchasable.CurrencyType);
            if (currencyAmount >= purchasable.Price)
            {
                this.PurchaseConfirmedSignal.AddListener(OnConfirmed);
                this.PurchaseFailedSignal.AddListener(OnFailed);
                // Subscribing before this dispatch lets OnConfirmed or OnFailed catch an outcome
                // raised while the dispatch runs.
                this.ConfirmPurchaseSignal.Dispatch();
            }
            else if (combinedStorageCapacity>=purchasable.Price || purchasable.CurrencyType == CurrencyType.Ruby)
            {
                BeginSpecialCurrencyPurchase();
            }
            else if (combinedStorageCapacity < purchasable.Price)
            {
                ConstructAlertMessageSignal.Dispatch(AlertMessageType.StorageLimitExceeded, new List<object>());
            }
        }

        private void Unsubscribe()
        {
            this.PurchaseConfirmedSignal.RemoveListener(OnConfirmed);
            this.PurchaseFailedSignal.RemoveListener(OnFailed);
        }

        private void OnConfirmed()
        {
			var purchasable = this.PurchaseModel.SelectedPurchasable;
			if (purchasable == null || purchasable.Callback == null)
				return;

			if (purchasable.Callback != null)
			{
				// CallbackArgumets is null when either of the two shorter Purchase constructors
				// was used.
				purchasable.Callback.Dispatch(purchasable.CallbackArgumets);
			}

			Unsubscribe();
        }

        private void OnFailed()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Stores in PurchaseModel the special currency amount that covers the shortfall. For an
        /// exchangeable currency only the missing part is priced: a price of 500 with 300 held
        /// prices 200 through GetCost, raised to at least 1. For the special currency itself the
        /// full price is used. Any other currency stores 0, so nothing is shown.
        /// </summary>
        private void BeginSpecialCurrencyPurchase()
        {
            IPurchasable purchasable = PurchaseModel.SelectedPurchasable;
            CurrencyType purchaseCurrencyType = CurrencyType.None;
            if (purchasable != null)
            {
                int purchaseCost = 0;
                purchaseCurrencyType = purchasable.CurrencyType;
                if (CurrencySetModel.IsExchangeable(purchasable.CurrencyType))
                {
                    int currencyAmount = CurrencySetModel.GetCurrencyAmount(purchasable.CurrencyType);
                    int missingCurrencyAmount = purchasable.Price - currencyAmount;
                    int costInGems = PurchaseModel.GetCost(purchasable.CurrencyType, missingCurrencyAmount);
                    // The clamp keeps at least 1 even when GetCost returns 0, as it does for a
                    // currency without a rate table.
                    purchaseCost = UnityEngine.Mathf.Clamp(costInGems, 1, int.MaxValue);
                }
                else if (purchasable.CurrencyType == CurrencySetModel.SpecialCurrencyType)
                {
                    purchaseCost = purchasable.Price;
                }
                PurchaseModel.NecessarySpecialCurrencyAmount = purchaseCost;
            }

            int necessarySpecialCurrencyAmount = PurchaseModel.NecessarySpecialCurrencyAmount;
            // A stale value from an earlier purchase is used here when nothing is selected, since
            // the block above is skipped.
            if (necessarySpecialCurrencyAmount > 0)
            {
                CurrencyType specialCurrencyType = CurrencySetModel.SpecialCurrencyType;
                int currencyAmount = CurrencySetModel.GetCurrencyAmount(specialCurrencyType);
                if (currencyAmount >= necessarySpecialCurrencyAmount)
                {
                    UIController.Show(UserInterfaceStateType.ItemInventoryConfirmation);
                }
                else
                {
                    // purchaseCurrencyType stays None when nothing is selected, and currencies
                    // other than these three open no tab.
                    switch (purchaseCurrencyType)
                    {
                        case CurrencyType.Gold:
                            StashController.OpenScreen(ItemShopTabType.Gold);
                            break;
                        case CurrencyType.Water:
                            StashController.OpenScreen(ItemShopTabType.Water);
                            break;
                        case CurrencyType.Ruby:
                            StashController.OpenScreen(ItemShopTabType.Ruby);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs with UnsubscribeSpecial, which the cancel and failure handlers call, and which
        /// ConfirmedSpecial calls once a callback has been dispatched.
        /// </summary>
        private void SubscribeSpecial()
        {
            SpecialCurrencyPurchaseCancelledSignal.AddListener(OnCancel);
            SpecialCurrencyPurchaseConfirmedSignal.AddListener(OnSuccessSpecial);
            PurchaseConfirmedSignal.AddListener(OnConfirmSpecial);
            PurchaseFailedSignal.AddListener(OnFailedSpecial);
        }

        private void UnsubscribeSpecial()
        {
            SpecialCurrencyPurchaseCancelledSignal.RemoveListener(OnCancel);
            SpecialCurrencyPurchaseConfirmedSignal.RemoveListener(OnSuccessSpecial);
            PurchaseConfirmedSignal.RemoveListener(OnConfirmSpecial);
            PurchaseFailedSignal.RemoveListener(OnFailedSpecial);
        }

        private void OnCancel()
        {
            CancelledSpecial();
            UnsubscribeSpecial();
        }

        /// <summary>
        /// A successful special-currency payment does not end the flow. It dispatches the ordinary
        /// confirm request, whose PurchaseConfirmedSignal is then handled by OnConfirmSpecial.
        /// </summary>
        private void OnSuccessSpecial()
        {
            ConfirmPurchaseSignal.Dispatch();
        }

        private void OnConfirmSpecial()
        {
            ConfirmedSpecial();
        }

        private void OnFailedSpecial()
        {
            FailedSpecial();
            UnsubscribeSpecial();
        }

        private void ConfirmedSpecial()
        {
            var purchasable = PurchaseModel.SelectedPurchasable;
            if (purchasable == null || purchasable.Callback == null)
            {
                return;
            }

            // The cast reaches BaseSignal's object-array Dispatch. A callback of another ISignal
            // type is not dispatched, but the listeners are still removed.
            var callback = purchasable.Callback as BaseSignal;
            if (callback != null)
            {
                callback.Dispatch(purchasable.CallbackArgumets);
            }
            UnsubscribeSpecial();
        }

        /// <summary>
        /// Virtual, so a subclass can change what is dispatched on cancellation and failure.
        /// </summary>
        public virtual void CancelledSpecial()
        {
            CancelPurchaseSignal.Dispatch();
        }
        public virtual void FailedSpecial()
        {
            FailPurchaseSignal.Dispatch();
        }
    }
}
