/*
 * Relays a finish-army-troops purchase for the injected list of contracts. Confirmed sends the
 * list on the confirmed signal, and BeginSpecialCurrencyPurchase sends the same list to start the
 * special-currency path.
 */
using jalnemex.strategy.contracts.model;
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginFinishArmyTroopsPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public List<Contract> Contracts { get; set; }

        [Inject]
        public FinishArmyTroopsPuchaseConfirmedSignal FinishArmyTroopsPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            // An empty list is forwarded as it is; nothing here checks its contents.
            FinishArmyTroopsPuchaseConfirmedSignal.Dispatch(Contracts);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal.Dispatch(Contracts);
        }
    }
}
