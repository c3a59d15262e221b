/*
 * Strange signal carrying a CurrencyType together with an int.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.animation
{
    public class CurrencyParticleAnimationSignal : Signal<CurrencyType, int>{}
}
