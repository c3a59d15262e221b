/*
 * Carries the currency type and the amount to add, and is dispatched after valid purchases.
 */
using jalnemex.strategy.currency.controller;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.currency.controller
{
    public class CurrencyIncreaseAmountSignal : Signal<CurrencyType, int>
    {
    }
}
