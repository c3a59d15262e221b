/*
 * Purchase-start signal that carries a list of entity IDs as its payload.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradesPurchaseSignal : BeginPurchaseSignal<List<int>> {}
}
