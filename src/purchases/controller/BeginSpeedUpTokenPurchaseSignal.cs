/*
 * Begin-purchase signal whose payload is the SpeedUpTokenType to buy.
 */
using jalnemex.strategy.speedUpToken;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginSpeedUpTokenPurchaseSignal : BeginPurchaseSignal<SpeedUpTokenType>
    {
    }
}
