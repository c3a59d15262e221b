/*
 * Strange signal whose dispatch carries a single CurrencyType.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.animation
{
    public class AwardBattleCurrencyAnimationSignal : Signal<CurrencyType>{}
}
