/*
 * Begin-purchase signal whose payload is the entity ID to upgrade.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradePurchaseSignal : BeginPurchaseSignal<int>
    {
    }
}
