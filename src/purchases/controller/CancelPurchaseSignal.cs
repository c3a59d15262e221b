/*
 * Parameterless signal PurchaseController dispatches when a special-currency purchase is
 * cancelled.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class CancelPurchaseSignal : Signal
    {
    }
}
