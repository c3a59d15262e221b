/*
 * Signal with no payload, dispatched after a currency amount changes.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.currency
{
    public class SaveCurrencySetModelSignal : Signal
    {
    }
}
