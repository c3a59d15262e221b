/*
 * Strange signal that hands a currency type to its listeners.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerStash.controller
{
    public class SelectStashCurrencySignal : Signal<CurrencyType>
    {
        
    }
}
