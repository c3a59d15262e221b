/*
 * Signal carrying the SpeedUpTokenType into the special-currency token purchase.
 */
using jalnemex.strategy.speedUpToken;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginSpeedUpTokenSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<SpeedUpTokenType>
    {
    }
}
