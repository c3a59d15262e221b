/*
 * Signal carrying the entity ID into the special-currency upgrade purchase.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class BeginEntityUpgradeSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<int>
    {
        /// <summary>
        /// Adds nothing beyond calling the base constructor.
        /// </summary>
        public BeginEntityUpgradeSpecialCurrencyPurchaseSignal() : base()
        {
        }
    }
}
