/*
 * Stores the injected purchasable as PurchaseModel.SelectedPurchasable, which
 * SetNecessarySpecialCurrencyAmountCommand later prices in special currency.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class SelectPurchasableCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public IPurchasable Purchasable { get; set; }

        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        public override void Execute()
        {
            PurchaseModel.SelectedPurchasable = Purchasable;
        }
    }
}
