/*
 * Special-currency side of instant-upgrade purchases. After confirmation it sends the injected
 * entity ID on the same confirmed signal the regular command uses.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityInstantUpgradeSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityInstantUpgradePuchaseConfirmedSignal EntityInstantUpgradePuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            EntityInstantUpgradePuchaseConfirmedSignal.Dispatch(EntityID);
        }
    }
}
