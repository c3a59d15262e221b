/*
 * Handles a request to train army units. It checks for free housing space, asks ContractService
 * whether a troop contract fits, then prices the batch and hands a Purchase to PurchaseController.
 * The purchase carries QueueArmyEntityRequestSignal with the entity IDs, so that signal is
 * dispatched only once PurchaseController sees the purchase confirmed. When the contract check
 * fails and no maximum count comes back, a queue-full alert is raised instead.
 */
using System.Collections.Generic;
using jalnemex.strategy.core.commerce;
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using strange.extensions.injector;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.purchases.controller
{
    public class ArmyUnitPurchaseRequestCommand : Command
    {
        [Inject]
        public List<int> EntityIDs { get; set; }

        [Inject]
        public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        [Inject]
        public IComponentRepository<UnitPriceData, EntityType> UnitPriceDatas { get; set; }

        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        [Inject]
        public strategy.telemetry.Telemetry Telemetry { get; set; }

        [Inject]
        public PurchaseController PurchaseController { get; set; }

        [Inject]
        public QueueArmyEntityRequestSignal QueueArmyEntityRequestSignal { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public TrainingCenterModel TrainingCenterModel { get; set; }

        public override void Execute()
        {
            int maximumAmountOfUnits = 0;
            // With no free housing space, the command stops without any alert.
            if (!Verify())
                return;
            // CanCreateTroopContract fills maximumAmountOfUnits by ref. A non-zero count lets the
            // purchase go ahead even when the call returns false.
            if (ContractService.CanCreateTroopContract(EntityIDs, ref maximumAmountOfUnits) || maximumAmountOfUnits != 0)
            {
                // Only the first ID sets the unit type and level, so the whole batch is priced as
                // that unit.
                UnitTypeData unitTypeData = UnitTypeDatas.GetByID(EntityIDs[0]);
                EntityType unitType = unitTypeData.EntityType;
                UnitPriceData unitPriceData = UnitPriceDatas.GetByOwner(unitType);

                // With no price entry for the type, nothing is bought and no alert is shown.
                if (unitPriceData != null)
                {
                    Price basePrice = unitPriceData.GetPrice(unitTypeData.Level);
                    // The training cost reduction applies to one unit's base amount, before any
                    // multiplying.
                    int price = CostService.GetReducedArmyTrainingCost(basePrice.Amount);
                    // The whole batch is charged whatever the player holds. A single unit's price is
                    // charged only when no maximum count was returned. For example, with a price
                    // of 50 and 4 units, 200 is charged.
                    int trainingCost = maximumAmountOfUnits > 0 ? price * maximumAmountOfUnits : price;
                    // The purchase uses the base price's currency. EntityIDs reaches the callback
                    // as one element of the argument array.
                    Purchase purchase = new Purchase(basePrice.Type, trainingCost, QueueArmyEntityRequestSignal, EntityIDs);
                    PurchaseController.Purchase(purchase);
                    // Telemetry is sent as soon as the purchase starts, before its outcome is
                    // known.
                    Telemetry.EventTrainTroop(unitType, maximumAmountOfUnits);
                }
            }
            else
            {
                ConstructAlertMessageSignal.Dispatch(AlertMessageType.QueueFull, new List<object>());
            }
        }

        /// <summary>
        /// Free space is the maximum housing space times the training center multiplier, minus the
        /// space battle units take. For example, 20 × 2 − 35 = 5 passes, while 0 or less stops the
        /// request.
        /// </summary>
        public bool Verify()
        {
            var maximumHousingSpace = UnitService.GetMaximumHousingSpace();
            var battleUnitTakenHousingSpace = UnitService.GetBattleUnitTakenHousingSpace();

            var availableHousingSpace = maximumHousingSpace * TrainingCenterModel.HousingSpaceMultiplier - battleUnitTakenHousingSpace;

            return (availableHousingSpace>0);
        }
    } 
}
