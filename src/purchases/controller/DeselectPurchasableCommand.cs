/*
 * Clears the selection in PurchaseModel and resets the needed special currency amount to zero. A
 * later BeginSpecialCurrencyPurchase without a selection then shows nothing.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class DeselectPurchasableCommand : Command
    {
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        public override void Execute()
        {
            this.PurchaseModel.SelectedPurchasable = null;
            this.PurchaseModel.NecessarySpecialCurrencyAmount = 0;
        }
    }
}
