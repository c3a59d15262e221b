/*
 * Special-currency side of shield purchases. After confirmation it sends the injected ShieldType
 * on the same confirmed signal the regular command uses.
 */
using jalnemex.strategy.shield;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginShieldSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public ShieldType ShieldType { get; set; }

        [Inject]
        public ShieldPuchaseConfirmedSignal ShieldPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            ShieldPuchaseConfirmedSignal.Dispatch(ShieldType);
        }
    }
}
