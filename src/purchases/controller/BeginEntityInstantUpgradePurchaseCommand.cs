/*
 * Relays an instant-upgrade purchase for one entity ID. Confirmed sends the ID on the
 * instant-upgrade confirmed signal, and BeginSpecialCurrencyPurchase hands the same ID to the
 * special-currency path, which confirms through that same signal.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityInstantUpgradePurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityInstantUpgradePuchaseConfirmedSignal EntityInstantUpgradePuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginEntityInstantUpgradeSpecialCurrencyPurchaseSignal BeginEntityInstantUpgradeSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            EntityInstantUpgradePuchaseConfirmedSignal.Dispatch(EntityID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginEntityInstantUpgradeSpecialCurrencyPurchaseSignal.Dispatch(EntityID);
        }
    }
}
