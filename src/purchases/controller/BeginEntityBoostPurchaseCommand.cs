/*
 * Relays a boost purchase for the injected list of entity IDs. Confirmed passes the list to the
 * boost confirmed signal, and BeginSpecialCurrencyPurchase passes the same list on to start the
 * special-currency path.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityBoostPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public List<int> EntitiesID { get; set; }

        [Inject]
        public EntityBoostPuchaseConfirmedSignal EntityBoostPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginEntityBoostSpecialCurrencyPurchaseSignal BeginEntityBoostSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            EntityBoostPuchaseConfirmedSignal.Dispatch(EntitiesID);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            // The special-currency command started here later dispatches the same confirmed signal
            // with this list.
            BeginEntityBoostSpecialCurrencyPurchaseSignal.Dispatch(EntitiesID);
        }
    }
}
