/*
 * Begin-purchase signal whose payload is a ResearchType and an int target ID.
 */
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginInstantResearchUpgradePurchaseSignal : BeginPurchaseSignal<ResearchType, int>
    {
    }
}
