/*
 * Special-currency side of construction purchases. On confirmation it casts the injected
 * EntityType to int, which matches the payload the regular command sends on the same confirmed
 * signal.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityConstructionSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public EntityConstructionPuchaseConfirmedSignal EntityConstructionPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            EntityConstructionPuchaseConfirmedSignal.Dispatch((int)EntityType);
        }
    }
}
