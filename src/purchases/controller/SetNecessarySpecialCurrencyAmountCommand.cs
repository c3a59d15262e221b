/*
 * Works out how much special currency the selected purchasable needs and stores it in
 * PurchaseModel.NecessarySpecialCurrencyAmount, which BeginSpecialCurrencyPurchaseCommand checks
 * against the balance.
 */
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.purchases.controller
{
    public class SetNecessarySpecialCurrencyAmountCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        public override void Execute()
        {
            IPurchasable purchasable = PurchaseModel.SelectedPurchasable;

            // When nothing is selected, the stored amount is left unchanged.
            if (purchasable != null)
            {
                int amount = 0;

                if (CurrencySetModel.IsExchangeable(purchasable.CurrencyType))
                {
                    int totalCurrency = CurrencySetModel.GetCurrencyAmount(purchasable.CurrencyType);

                    // For a price of 100 and a balance of 60, the shortfall is 40; a balance above
                    // the price makes it negative.
                    int missingCurrency = purchasable.Price - totalCurrency;

                    int cost = PurchaseModel.GetCost(purchasable.CurrencyType, missingCurrency);

                    // The clamp raises a cost of 0 or less to 1, so an exchangeable purchase
                    // always needs at least 1.
                    amount = Mathf.Clamp(cost, 1, int.MaxValue);

                }
                else if (purchasable.CurrencyType == CurrencySetModel.SpecialCurrencyType)
                {
                    amount = purchasable.Price;
                }

                // Any other currency leaves the amount at 0, which
                // BeginSpecialCurrencyPurchaseCommand treats as nothing to buy.
                PurchaseModel.NecessarySpecialCurrencyAmount = amount;
            }

        }
    }
}
