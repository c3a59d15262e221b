/*
 * Army-unit version of the begin-purchase flow. A normal confirmation passes on the whole list of
 * entity IDs, while the special-currency path hands over only the first ID.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginArmyUnitPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public List<int> EntityIDs { get; set; }

        [Inject]
        public ArmyUnitPuchaseConfirmedSignal ArmyUnitPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginArmyUnitSpecialCurrencyPurchaseSignal BeginArmyUnitSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            ArmyUnitPuchaseConfirmedSignal.Dispatch(EntityIDs);
        }

        /// <summary>
        /// Only EntityIDs[0] is passed, so the list must not be empty.
        /// </summary>
        public override void BeginSpecialCurrencyPurchase()
        {
            BeginArmyUnitSpecialCurrencyPurchaseSignal.Dispatch(EntityIDs[0]);
        }
    }
}
