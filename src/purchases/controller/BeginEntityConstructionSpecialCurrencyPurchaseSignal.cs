/*
 * Signal carrying the EntityType into the special-currency construction purchase.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityConstructionSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<EntityType>
    {
    }
}
