/*
 * Begin-purchase signal whose payload is the list of entity IDs to boost.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityBoostPurchaseSignal : BeginPurchaseSignal<List<int>>
    {
    }
}
