/*
 * Begin-purchase signal carrying the purchasable plus a list of entity IDs.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginArmyUnitPurchaseSignal : BeginPurchaseSignal<List<int>>
    {
    }
}
