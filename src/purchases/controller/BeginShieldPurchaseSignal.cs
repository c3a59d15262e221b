/*
 * Begin-purchase signal whose payload is the ShieldType to buy.
 */
using jalnemex.strategy.shield;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginShieldPurchaseSignal : BeginPurchaseSignal<ShieldType>
    {
    }
}
