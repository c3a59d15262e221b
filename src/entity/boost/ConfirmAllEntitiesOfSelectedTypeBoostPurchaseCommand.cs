/*
 * Prices a boost for every idle entity that shares the selected entity's type and hands the
 * purchase to PurchaseController. With nothing selected it does nothing. If the type has a boost
 * config but the Headquarters level is below its UnlockLevel, it raises a boost-unlock alert
 * instead.
 */
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.strategy.alerts;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.purchases.controller;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.boost
{
    public class ConfirmAllEntitiesOfSelectedTypeBoostPurchaseCommand : Command 
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        [Inject] public EntityBoostPuchaseConfirmedSignal EntityBoostPuchaseConfirmedSignal { get; set; }
        [Inject] public PurchaseController PurchaseController { get; set; }
        [Inject] public GameConfigs GameConfigs { get; set; }

        public override void Execute()
        {
            if (EntityService.IsAnySelected())
            {
                EntityMutableModel entity = EntityService.GetSelectedInstance();
                EntityType entityType = entity.Type;
                EntityBoostConfig entityConfig = GameConfigs.Get<EntityBoostConfig>(entity.Type);
                int headquarterLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
                var boostDescription = BoostService.GetEntityBoostDescription(entityType);
                // entityConfig and boostDescription come from the same GameConfigs lookup by type.
                if (entityConfig != null && headquarterLevel >= entityConfig.UnlockLevel && boostDescription != null)
                {
                    List<int> entityIDs = new List<int>();

                    CurrencyType currencyType = boostDescription.CurrencyType;
                    int boostCostCombined = 0;
                    // Unlike GetCombinedBoostCosts, this also charges idle entities whose boost is
                    // still running.
                    foreach (var entityInstance in EntitySetModel.EntityInstances)
                    {
                        // Reassigns entity here; the alert branch below still sees the selected
                        // instance, because this loop runs only in the purchase branch.
                        entity = entityInstance.Value;
                        if (entity.Type == entityType && entity.EntityState == EntityStateType.Idle)
                        {
                            boostCostCombined += boostDescription.Cost.TryGet(entity.Level);
                            entityIDs.Add(entity.ID);
                        }
                    }

                    // The confirmation signal and the ID list travel with the purchase. With no
                    // idle entities, the list is empty and the cost is 0.
                    Purchase purchase = new Purchase(currencyType, boostCostCombined, EntityBoostPuchaseConfirmedSignal, entityIDs);
                    PurchaseController.Purchase(purchase);
                }
                else if (entityConfig != null)
                {
                    // The message arguments are UnlockLevel + 1 and the entity type.
                    ConstructAlertMessageSignal.Dispatch(AlertMessageType.BoostUnlock, new List<object> { entityConfig.UnlockLevel + 1, entity.Type });
                }
            }
        }
    }

    public class ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal : Signal { }
}
