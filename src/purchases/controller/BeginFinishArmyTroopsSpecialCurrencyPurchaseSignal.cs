/*
 * Signal carrying the contract list into the special-currency finish-army-troops purchase.
 */
using jalnemex.strategy.contracts.model;
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal : strange.extensions.signal.impl.Signal<List<Contract>>
    {
        /// <summary>
        /// Adds nothing beyond calling the base constructor.
        /// </summary>
        public BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal() : base()
        {
        }
    }
}
