/*
 * Special-currency purchase for a single army unit. On confirmation it wraps the ID in a one-item
 * list, so listeners get the same list form as the normal purchase path.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginArmyUnitSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public ArmyUnitPuchaseConfirmedSignal ArmyUnitPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            var entityIDs = new List<int>();
            entityIDs.Add(EntityID);
            this.ArmyUnitPuchaseConfirmedSignal.Dispatch(entityIDs);
        }
    }
}
