/*
 * Signal carrying the EntityType into the special-currency obstacle removal purchase.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginObstacleRemovalSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<EntityType>
    {
    }
}
