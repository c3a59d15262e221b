/*
 * Relays a finish-now purchase for one entity ID. Confirmed sends the ID on the finish-now
 * confirmed signal, and BeginSpecialCurrencyPurchase sends the same ID to start the
 * special-currency path.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityFinishNowPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityFinishNowPuchaseConfirmedSignal EntityFinishNowPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginEntityFinishNowSpecialCurrencyPurchaseSignal BeginEntityFinishNowSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            EntityFinishNowPuchaseConfirmedSignal.Dispatch(EntityID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginEntityFinishNowSpecialCurrencyPurchaseSignal.Dispatch(EntityID);
        }
    }
}
