/*
 * Entity-upgrade variant of BeginPurchaseCommand. Both overrides forward the same injected list of
 * entity IDs: one sends it to the upgrade-confirmed signal, the other to the special-currency
 * purchase signal.
 */
using System.Collections.Generic;
using jalnemex.strategy.purchases.controller;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradesPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public List<int> EntityIDs { get; set; }

        [Inject]
        public EntityUpgradesPuchaseConfirmedSignal EntityUpgradesPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginEntityUpgradesSpecialCurrencyPurchaseSignal BeginEntityUpgradesSpecialCurrencyPurchaseSignal { get; set;}

        public override void Confirmed()
        {
            EntityUpgradesPuchaseConfirmedSignal.Dispatch(EntityIDs);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginEntityUpgradesSpecialCurrencyPurchaseSignal.Dispatch(EntityIDs);
        }
    }
}
