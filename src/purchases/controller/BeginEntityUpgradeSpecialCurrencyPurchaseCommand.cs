/*
 * Special-currency side of upgrade purchases. After confirmation it sends the injected entity ID
 * on the same confirmed signal as the regular command.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradeSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityUpgradePuchaseConfirmedSignal EntityUpgradePuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            EntityUpgradePuchaseConfirmedSignal.Dispatch(EntityID);
        }
    }
}
