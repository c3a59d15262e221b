/*
 * Plain signal that carries an entity ID list into the special-currency purchase flow.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradesSpecialCurrencyPurchaseSignal : Signal<List<int>> {}
}
