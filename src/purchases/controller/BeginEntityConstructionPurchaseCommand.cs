/*
 * Relays a construction purchase for one EntityType. Confirmed sends the type's int value on the
 * construction confirmed signal, and BeginSpecialCurrencyPurchase sends the EntityType itself to
 * start the special-currency path.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityConstructionPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public EntityConstructionPuchaseConfirmedSignal EntityConstructionPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginEntityConstructionSpecialCurrencyPurchaseSignal BeginEntityConstructionSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            // The confirmed signal carries an int; this older command hands on the type's value.
            EntityConstructionPuchaseConfirmedSignal.Dispatch((int)EntityType);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            // The enum itself goes here, not its int, because the special-currency signal is typed
            // on EntityType.
            BeginEntityConstructionSpecialCurrencyPurchaseSignal.Dispatch(EntityType);
        }
    }
}
