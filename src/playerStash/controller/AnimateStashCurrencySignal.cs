/*
 * Strange signal that carries the currency whose gain effect should replay.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerStash.controller
{
    public class AnimateStashCurrencySignal : Signal<CurrencyType>
    {
        
    }
}
