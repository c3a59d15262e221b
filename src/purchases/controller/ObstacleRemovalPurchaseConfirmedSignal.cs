/*
 * Signal carrying the EntityType of the obstacle whose removal was bought.
 */
using jalnemex.strategy.entity;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ObstacleRemovalPurchaseConfirmedSignal : Signal<EntityType>
    {
    }
}
