/*
 * Copies a fetched product's localized price text onto every currency store description and
 * special offer whose StoreIdentifier equals the injected ProductId. Null collections are skipped,
 * and a null PriceText leaves the existing prices in place. The refreshed signal is dispatched in
 * every case, even when nothing matched.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;

using jalnemex.strategy.strings;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.core.commerce;
using jalnemex.strategy.specialOffers;

namespace jalnemex.strategy.currency
{
    public class CurrencyStoreOnMarketItemsRefreshFinishedCommand : Command
    {
        [Inject]
        public IProductDetails ProductDetails { get; set; }

        [Inject]
        public string ProductId { get; set; }

        [Inject]
        public CurrencyStoreSetModel CurrencyStoreSetModel { get; set; }

        [Inject]
        public CurrencyStoreOnMarketItemsRefreshedSignal CurrencyStoreOnMarketItemsRefreshedSignal { get; set; }

        [Inject]
        public SpecialOffersModel SpecialOffers { get; set; }

        public override void Execute()
        {
            if (this.CurrencyStoreSetModel.StoreDescriptions != null)
            {
                foreach (var storeDesc in this.CurrencyStoreSetModel.StoreDescriptions)
                {
                    // The loop does not stop at the first match, so every entry sharing the
                    // identifier gets the price.
                    if (storeDesc.Value.StoreIdentifier == ProductId)
                    {
                        if (ProductDetails.PriceText != null)
                        {
                            storeDesc.Value.LocalizedPrice = ProductDetails.PriceText;
                        }
                    }
                }
            }

            if (SpecialOffers.Dictionary != null)
            {
                // Special offers are matched the same way as store descriptions.
                foreach (var special in SpecialOffers.Dictionary)
                {
                    if (special.Value.StoreIdentifier == ProductId)
                    {
                        if (ProductDetails.PriceText != null)
                        {
                            special.Value.LocalizedPrice = ProductDetails.PriceText;
                        }
                    }
                }
            }

            // Dispatched after both collections are updated, so listeners read the new prices.
            this.CurrencyStoreOnMarketItemsRefreshedSignal.Dispatch();
        }

    }
}
