/*
 * Signal carrying the SpeedUpTokenType that was bought.
 */
using jalnemex.strategy.speedUpToken;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class SpeedUpTokenPuchaseConfirmedSignal : Signal<SpeedUpTokenType>
    {
    }
}
