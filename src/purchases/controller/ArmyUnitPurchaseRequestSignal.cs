/*
 * Signal carrying a list of int IDs, the payload ArmyUnitPurchaseRequestCommand injects.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ArmyUnitPurchaseRequestSignal:Signal<List<int>>
    {
     }
}
