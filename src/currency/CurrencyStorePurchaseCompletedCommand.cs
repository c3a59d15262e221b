/*
 * Handles a completed store purchase. For a valid transaction it looks up ProductId twice,
 * independently. A matching currency pack grants its currency and sends a telemetry event. A
 * matching special offer is reported as bought through SpecialOffersService. An invalid
 * transaction only produces the log lines.
 */
using UnityEngine;

using strange.extensions.command.api;
using strange.extensions.command.impl;

using jalnemex.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.telemetry;

using jalnemex.strategy.strings;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.specialOffers;

namespace jalnemex.strategy.currency
{
    public class CurrencyStorePurchaseCompletedCommand : Command
    {
    	[Inject]
        public ITransactionDetails TransactionDetails { get; set; }

        [Inject]
        public string ProductId { get; set; }

        [Inject]
    	public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }

        [Inject]
        public CurrencyStoreSetModel CurrencyStoreSetModel { get; set; }

    	[Inject]
    	public Telemetry Telemetry { get; set; }

        [Inject]
        public SpecialOffersModel SpecialOffers { get; set; }

        [Inject]
        public SpecialOffersService SpecialOffersService { get; set; }

        public override void Execute()
    	{
    		Debug.Log("CurrencyStorePurchaseCompletedCommand:: Execute()");
    		Debug.Log("CurrencyStorePurchaseCompletedCommand:: PurchasableVirtualItem :: " + ProductId);

            if (TransactionDetails.IsTrasactionValid)
            {
                // Null when ProductId is not a currency pack; then no currency is granted and no
                // telemetry is sent.
                StoreImmutableModel storeDesc = this.CurrencyStoreSetModel.GetDescription(ProductId);

                if (storeDesc != null)
                {
                    // Sends the pack's currency type and amount to whatever handles currency
                    // increases.
                    CurrencyIncreaseAmountSignal.Dispatch(storeDesc.CurrencyType, storeDesc.Value);
                    Telemetry.EventBuyGemPack(ProductId);
                }

                // Checked even after a pack matched, so one product id can act as both pack and
                // offer.
                SpecialOffer special = SpecialOffers.GetSpecialOffer(ProductId);

                if (special != null)
                {
                    SpecialOffersService.OfferBought(special.ID);
                    Debug.LogError("CurrencyStorePurchaseCompletedCommand :: " + special.ID);
                }
            }
    	}
    }
}
