/*
 * Special-currency side of finishing army troops. After confirmation it sends the injected
 * contract list on the same confirmed signal the regular command uses.
 */
using jalnemex.strategy.contracts.model;
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginFinishArmyTroopsSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public List<Contract> Contracts { get; set; }

        [Inject]
        public FinishArmyTroopsPuchaseConfirmedSignal FinishArmyTroopsPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            FinishArmyTroopsPuchaseConfirmedSignal.Dispatch(Contracts);
        }
    }
}
