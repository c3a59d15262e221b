/*
 * Signal carrying the single entity ID for a special-currency army unit purchase.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginArmyUnitSpecialCurrencyPurchaseSignal : Signal<int>
    {
    }
}
