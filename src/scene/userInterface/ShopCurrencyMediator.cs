/*
 * Fills the currency store screen and turns its clicks into purchases. UpdateViewData builds one
 * view-data entry per store description, takes the price from products the purchase controller has
 * already fetched, and requests details for the rest. Entries without details show "Loading" until
 * CurrencyStoreOnMarketItemsRefreshedSignal arrives and the whole list is rebuilt. A store click
 * looks up the description by ID and starts a consumable purchase, but only when the purchase
 * controller reports that it is initialized. Every subscription made in OnRegister is undone in
 * OnRemove.
 */
using System.Collections.Generic;
using jalnemex.core.commerce;
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface {
	public class ShopCurrencyMediator : Mediator {

        [Inject]
        public ShopCurrencyView View { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }
        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }
        [Inject]
        public CurrencyStoreSetModel CurrencyStoreSetModel { get; set; }        
        [Inject]
        public InAppPurchaseController InAppPurchaseController { get; set; }
        [Inject]
        public Tutorial Tutorial { get; set; }
        [Inject]
        public CurrencyStoreOnMarketItemsRefreshedSignal CurrencyStoreOnMarketItemsRefreshedSignal{get;set;}
        [Inject]
        public ExecuteBackButtonSignal ExecuteBackButtonSignal{get;set;}

		public override void OnRegister() {

            // The refresh listener is attached before UpdateViewData runs, because that method may
            // request product details and the resulting refresh must find this mediator already
            // listening.
            CurrencyStoreOnMarketItemsRefreshedSignal.AddListener(HandleCurrencyStoreOnMarketItemsRefreshed);
            this.View.SetHeader(this.LocalizationModel.GetLocalizedValue("Store"));
            this.View.MenuButtonClicked += this.OnMenuButtonClicked;
            this.View.CloseButtonClicked += this.OnCloseButtonClicked;
            this.View.StoreButtonClicked += this.HandleStoreButtonClicked;

            UpdateViewData();
        }

        private void UpdateViewData() {
            // The list is borrowed from a pool and returned once the view has copied its entries
            // into its buttons. SetStoreCurrencyData reads the list immediately and keeps no
            // reference to it.
            List<ShopCurrencyStoreViewData> list = ListPool<ShopCurrencyStoreViewData>.Allocate();
            
            foreach (KeyValuePair<string, StoreImmutableModel> item in this.CurrencyStoreSetModel.StoreDescriptions) {
                StoreImmutableModel model = item.Value;
                ShopCurrencyStoreViewData viewData = new ShopCurrencyStoreViewData();
                viewData.ID = model.ID;
                viewData.Name = model.Name;
                viewData.CurrencyIcon =this.CurrencySetModel.GetIcon(model.CurrencyType, false);
                viewData.Value = model.Value;
                IProductDetails details;
                // When the identifier has not been fetched, TryGetValue leaves details null, and
                // that null selects the request-and-placeholder path below.
                InAppPurchaseController.FetchedProducts.TryGetValue(model.StoreIdentifier, out details);

                if(details == null){
                    InAppPurchaseController.GetProductDetails(model.StoreIdentifier);
                }

                // For example, a product whose details are fetched shows its PriceText, and an
                // unfetched one shows "Loading" until the next refresh rebuilds the list.
                viewData.Cost = details != null ? details.PriceText : "Loading";

                list.Add(viewData);
            }


            
            this.View.SetStoreCurrencyData(list);
            ListPool<ShopCurrencyStoreViewData>.Free(ref list);
        }


        public override void OnRemove() {
            CurrencyStoreOnMarketItemsRefreshedSignal.RemoveListener(HandleCurrencyStoreOnMarketItemsRefreshed);
            this.View.MenuButtonClicked -= this.OnMenuButtonClicked;
            this.View.CloseButtonClicked -= this.OnCloseButtonClicked;
				this.View.StoreButtonClicked -= this.HandleStoreButtonClicked;
        }

        private void HandleStoreButtonClicked(string id) {
            // When the controller is not initialized, nothing is shown or purchased and only the
            // log line below runs.
            if (InAppPurchaseController.IsInitialized()) {
                    
                StoreImmutableModel description = this.CurrencyStoreSetModel.GetDescription(id);
                // An ID with no description returns silently, before the loading screen would
                // appear.
                if (description == null) {
                        return;
                    }

                
               
                
                // The loading screen is shown before the purchase call, so it is already up while
                // the purchase is in progress.
                this.UIController.Show(UserInterfaceStateType.SimpleLoading);        
                
                    InAppPurchaseController.PurchaseConsumable(description.StoreIdentifier);
            }

            // This line is reached both after a purchase starts and when the controller is not
            // initialized.
            Debug.LogError("!! TODO: begin store currency purchase: " + id);
        }


        private void OnMenuButtonClicked() {

            // While the tutorial is active, the back-button signal is dispatched instead of hiding
            // the screen directly.
            if(Tutorial.Active){
                ExecuteBackButtonSignal.Dispatch();

            } else {            
                this.UIController.Hide(UserInterfaceStateType.ShopCurrency);
            }
        }


        private void OnCloseButtonClicked() {
            // Close leaves the shop entirely, so the shop menu beneath is hidden as well.
            this.UIController.Hide(UserInterfaceStateType.ShopCurrency);
            this.UIController.Hide(UserInterfaceStateType.ShopMenu);
        }

        private void HandleCurrencyStoreOnMarketItemsRefreshed(){
            Debug.LogError("HandleCurrencyStoreOnMarketItemsRefreshed :: ");
            // Rebuilds every entry, so prices that were fetched since the last build replace their
            // "Loading" text.
            UpdateViewData();
        }    
	}

}
