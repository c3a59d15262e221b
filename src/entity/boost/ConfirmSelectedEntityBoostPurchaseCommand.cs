/*
 * Prices a boost for the single entity stored in BoostService.SelectedForBoost and hands it to
 * PurchaseController. It goes ahead only if that entity exists, its type is unlocked at the
 * current Headquarters level and it is idle. A locked type that has a config shows a boost-unlock
 * alert instead.
 */
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.strategy.alerts;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.boost
{
    public class ConfirmSelectedEntityBoostPurchaseCommand : Command 
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
       
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        [Inject] public Telemetry Telemetry { get; set; }
        [Inject] public EntityBoostPuchaseConfirmedSignal EntityBoostPuchaseConfirmedSignal { get; set; }
        [Inject] public PurchaseController PurchaseController { get; set; }

        public override void Execute()
        {
            // SelectEntityForBoostCommand sets SelectedForBoost, and -1 means no selection.
            EntityMutableModel entity = EntitySetModel.GetEntityModelByID(BoostService.SelectedForBoost);
            if (entity != null)
            { 
            var boostDescription = BoostService.GetEntityBoostDescription(entity.Type);
            if (BoostService.BoostPossibleOnBuilding(entity.Type))
            { 
                List<int> entityIDs = new List<int>();
                int entityId = entity.ID;
                if (boostDescription != null)
                {
                    if (entity.EntityState == EntityStateType.Idle) {
                        CurrencyType currencyType = boostDescription.CurrencyType;
                        int boostCost = boostDescription.Cost.TryGet(entity.Level);

                        Purchase purchase = new Purchase(currencyType, boostCost, EntityBoostPuchaseConfirmedSignal, entityIDs);

                        // The ID goes into the same list object already given to the Purchase,
                        // before the purchase starts.
                        entityIDs.Add(entityId);
                        PurchaseController.Purchase(purchase);
                        // BoostEntityCommand also calls EventBoostTroops when it starts a boost.
                        Telemetry.EventBoostTroops();
                    }
                }
            }
            else if (boostDescription != null)
            {
                    // Non-idle entities get neither a purchase nor an alert; only a locked type
                    // reaches this branch.
                    ConstructAlertMessageSignal.Dispatch(AlertMessageType.BoostUnlock, new List<object> { boostDescription.UnlockLevel + 1, entity.Type });
            }
                }
        }  
    }

    public class ConfirmSelectedEntityBoostPurchaseSignal : Signal { }
}
