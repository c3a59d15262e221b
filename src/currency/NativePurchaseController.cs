/*
 * Connects in-app purchase callbacks to game state. After injection it subscribes to the purchase,
 * billing error and product details callbacks, and each handler queues its work onto the Unity
 * main thread. Fetched details write the platform's price text into both store descriptions and
 * special offers, then announce the refresh. A valid purchase credits currency and records a
 * special offer purchase. A purchase or billing error also hides the loading screen that was shown
 * while waiting.
 */
using jalnemex.core.commerce;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.telemetry;
using UnityEngine;

namespace jalnemex.strategy.currency
{
    public class NativePurchaseController
    {
        [Inject]
        public InAppPurchaseController InAppPurchaseController { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public CurrencyStoreSetModel CurrencyStoreSetModel { get; set; }

        [Inject]
        public CurrencyStoreOnMarketItemsRefreshedSignal CurrencyStoreOnMarketItemsRefreshedSignal { get; set; }
        
        [Inject]
        public SpecialOffersModel SpecialOffers { get; set; }

        [Inject]
        public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }
        
        [Inject]
        public Telemetry Telemetry { get; set; }
        
        [Inject]
        public SpecialOffersService SpecialOffersService { get; set; }

        /// <summary>
        /// Runs after the injected properties are set, so InAppPurchaseController can be used here.
        /// </summary>
        [PostConstruct]
        public void PostContruct()
        {
            InAppPurchaseController.Callbacks.OnProductPurchased += OnProductPurchased;
            InAppPurchaseController.Callbacks.OnBillingError += OnBillingError;
            InAppPurchaseController.Callbacks.OnProductDetailsFetched += OnProductFetched;
        }

        private void OnProductFetched(string productId, IProductDetails productDetails)
        {
            // The body runs later on the Unity main thread, where the models and signals are used.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                Debug.Log("NativePurchaseController :: OnProductFetched :: " + productId);
                // StoreDescriptions is null until the store initialization command has run, so
                // this check guards against early callbacks.
                if (CurrencyStoreSetModel.StoreDescriptions != null)
                {
                    foreach (var pair in CurrencyStoreSetModel.StoreDescriptions)
                    {
                        // A null price text leaves the existing text, which starts as "Loading".
                        if (pair.Value.StoreIdentifier == productId && productDetails.PriceText != null)
                        {
                            pair.Value.LocalizedPrice = productDetails.PriceText;
                        }
                    }
                }

                if (SpecialOffers.Dictionary != null)
                {
                    foreach (var pair in SpecialOffers.Dictionary)
                    {
                        if (pair.Value.StoreIdentifier == productId && productDetails.PriceText != null)
                        {
                            pair.Value.LocalizedPrice = productDetails.PriceText;
                        }
                    }
                }

                // Dispatched even when no item matched productId.
                CurrencyStoreOnMarketItemsRefreshedSignal.Dispatch();
            });
        }

        private void OnBillingError(int errorCode)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                Debug.Log("NativePurchaseController :: OnBillingError :: " + errorCode);
                UIController.Hide(UserInterfaceStateType.SimpleLoading);
            });
        }

        private void OnProductPurchased(string productId, ITransactionDetails transactionDetails)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                Debug.Log("NativePurchaseController:: OnProductPurchased :: productID = " + productId);

                // An invalid transaction credits nothing, but the loading screen is still hidden
                // below.
                if (transactionDetails.IsTrasactionValid)
                {
                    // One product id can match a currency pack, a special offer, or both. Each
                    // match is handled on its own.
                    var description = CurrencyStoreSetModel.GetDescriptionByStoreId(productId);
                    if (description != null)
                    {
                        // Credits the pack's Value of its CurrencyType.
                        CurrencyIncreaseAmountSignal.Dispatch(description.CurrencyType, description.Value);
                        Telemetry.EventBuyGemPack(productId, transactionDetails.OrderId);
                    }

                    var specialOffer = SpecialOffers.GetByStoreId(productId);
                    if (specialOffer != null)
                    {
                        SpecialOffersService.OfferBought(specialOffer.ID);
                        Telemetry.SpecialOfferBought(productId, transactionDetails.OrderId);
                        Debug.LogError("NativePurchaseController :: SpecialOffer id = " + specialOffer.ID);
                    }
                }

                // Hidden in every case, so the loading state ends whether or not anything was
                // credited.
                UIController.Hide(UserInterfaceStateType.SimpleLoading);
            });
        }

        /// <summary>
        /// The result arrives later through OnProductPurchased or OnBillingError, not as a return
        /// value.
        /// </summary>
        public void PurchaseConsumable(string productId)
        {
            InAppPurchaseController.PurchaseConsumable(productId);
        }

        public bool IsInitialized()
        {
            return InAppPurchaseController.IsInitialized();
        }
    }
}
