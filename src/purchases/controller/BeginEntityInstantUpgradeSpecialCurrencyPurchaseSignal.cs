/*
 * Signal carrying the entity ID into the special-currency instant-upgrade purchase.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityInstantUpgradeSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<int>
    {
    }
}
