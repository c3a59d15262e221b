/*
 * Special-currency side of the boost purchase. Once its base command reports confirmation,
 * Confirmed dispatches the injected entity ID list on the same confirmed signal the regular
 * command uses.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityBoostSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public List<int> EntitiesID { get; set; }

        [Inject]
        public EntityBoostPuchaseConfirmedSignal EntityBoostPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            EntityBoostPuchaseConfirmedSignal.Dispatch(EntitiesID);
        }
    }
}
