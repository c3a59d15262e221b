/*
 * PurchaseController's OnCancel listens to it and dispatches CancelPurchaseSignal in turn.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class SpecialCurrencyPurchaseCancelledSignal : Signal
    {
    }
}
