/*
 * Parameterless signal PurchaseController dispatches when funds suffice and after a
 * special-currency payment succeeds.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ConfirmPurchaseSignal:Signal
    {
    }
}
