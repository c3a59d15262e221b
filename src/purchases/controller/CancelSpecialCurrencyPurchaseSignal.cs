/*
 * Parameterless signal; its subscribers receive no data when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class CancelSpecialCurrencyPurchaseSignal : Signal
    {
    }
}
