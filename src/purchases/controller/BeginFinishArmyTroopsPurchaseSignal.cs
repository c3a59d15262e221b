/*
 * Begin-purchase signal whose payload is the list of contracts to finish.
 */
using jalnemex.strategy.contracts.model;
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginFinishArmyTroopsPurchaseSignal : BeginPurchaseSignal<List<Contract>>
    {
    }
}
