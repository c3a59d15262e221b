/*
 * Begin-purchase signal whose payload is the entity ID to upgrade instantly.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityInstantUpgradePurchaseSignal : BeginPurchaseSignal<int>
    {
    }
}
