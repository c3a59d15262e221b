/*
 * Carries the SpeedUpTokenType the player asks to buy.
 */
namespace jalnemex.strategy.speedUpToken
{
    public class RequestSpeedUpTokenPurchaseSignal : strange.extensions.signal.impl.Signal<SpeedUpTokenType>
    {
    }
}
