/*
 * ConfirmPurchaseCommand dispatches it after deducting the price, and PurchaseController listens
 * to run the callback.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class PurchaseConfirmedSignal : Signal
    {
    }
}
