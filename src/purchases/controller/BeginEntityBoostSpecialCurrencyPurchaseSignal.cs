/*
 * Signal carrying the entity ID list into the special-currency boost purchase.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityBoostSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<List<int>>
    {
    }
}
