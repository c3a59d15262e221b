/*
 * Signal carrying the ShieldType into the special-currency shield purchase.
 */
using jalnemex.strategy.shield;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginShieldSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<ShieldType>
    {
    }
}
