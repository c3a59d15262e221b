/*
 * Carries the currency type and the amount to take away.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.currency.controller
{
    public class CurrencyReduceAmountSignal : Signal<CurrencyType, int>
    {
    }
}
