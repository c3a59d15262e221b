/*
 * Begin-purchase signal whose payload is the EntityType to construct.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityConstructionPurchaseSignal : BeginPurchaseSignal<EntityType>
    {
    }
}
