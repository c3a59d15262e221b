/*
 * Begin-purchase signal whose payload is the EntityType of the obstacle.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginObstacleRemovalPurchaseSignal : BeginPurchaseSignal<EntityType>
    {
    }
}
