/*
 * ConfirmSpecialCurrencyPurchaseCommand dispatches it after deducting the special currency.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class SpecialCurrencyPurchaseConfirmedSignal : Signal
    {
    } 
}
