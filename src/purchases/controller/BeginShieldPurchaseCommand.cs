/*
 * Relays a shield purchase for one ShieldType. Confirmed sends the type on the shield confirmed
 * signal, and BeginSpecialCurrencyPurchase sends it to start the special-currency path.
 */
using jalnemex.strategy.shield;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginShieldPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public ShieldType ShieldType { get; set; }

        [Inject]
        public ShieldPuchaseConfirmedSignal ShieldPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginShieldSpecialCurrencyPurchaseSignal BeginShieldSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            ShieldPuchaseConfirmedSignal.Dispatch(ShieldType);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginShieldSpecialCurrencyPurchaseSignal.Dispatch(ShieldType);
        }
    }
}
