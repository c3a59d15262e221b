/*
 * Special-currency counterpart for entity upgrades. On confirmation it dispatches the same
 * upgrade-confirmed signal as BeginEntityUpgradesPurchaseCommand and passes its injected entity ID
 * list unchanged.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradesSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public List<int> EntityIDs { get; set; }

        [Inject]
        public EntityUpgradesPuchaseConfirmedSignal EntityUpgradesPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            EntityUpgradesPuchaseConfirmedSignal.Dispatch(EntityIDs);
        }
    }
}
