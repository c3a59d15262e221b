/*
 * Relays an upgrade purchase for one entity ID. Confirmed sends the ID on the upgrade confirmed
 * signal, and BeginSpecialCurrencyPurchase sends the same ID to start the special-currency path.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradePurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityUpgradePuchaseConfirmedSignal EntityUpgradePuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginEntityUpgradeSpecialCurrencyPurchaseSignal BeginEntityUpgradeSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            EntityUpgradePuchaseConfirmedSignal.Dispatch(EntityID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginEntityUpgradeSpecialCurrencyPurchaseSignal.Dispatch(EntityID);
        }
    }
}
