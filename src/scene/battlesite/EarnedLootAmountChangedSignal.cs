/*
 * StrangeIoC signal that hands one CurrencyType value to its listeners.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class EarnedLootAmountChangedSignal : Signal<CurrencyType>
    {
    }
}
