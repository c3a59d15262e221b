/*
 * Completes one level of research for a unit type. It raises the unit's level by one, capped at
 * the level the current army laboratory allows. Only if the level changed does it store the last
 * research time from any ongoing troop research, dispatch the upgraded signal, add power for the
 * new level, show a research-completed alert and log telemetry. The unit type ID and an instant
 * flag are injected for each run.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.power;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.telemetry;
using UnityEngine;
using Object = System.Object;

namespace jalnemex.strategy.entity.laboratory
{
    public class UpgradeArmyEntityTypeCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        [Inject]
        public AddPowerAmountSignal AddPowerAmountSignal { get; set; }

        [Inject]
        public PowerService PowerService { get; set; }

        [Inject]
        public int ArmyEntityID { get; set; }

        [Inject]
        public bool InstantUpgrade { get; set; }

        [Inject]
        public ContractController ContractController { get; set; }

        public override void Execute()
        {
            var unitTypeData = UnitTypeDatas.GetByID(ArmyEntityID);
            var unlockData = ResearchService.GetArmyMaxLevelDescription(unitTypeData.EntityType);
            var entityInfoViewImmutableModel = this.EntityInfoViewSetModel.EntityInfoViewDescriptions.TryGet(unitTypeData.EntityType);

            var currentArmyEntityLvl = this.EntitySetModel.GetEntityInstanceLevel(EntityType.ArmyLaboratory);
            // This is the highest unit level for the laboratory's current level, read from the
            // unlock table with the laboratory level as the key.
            var maxArmyEntityLevel = unlockData.Levels.TryGet(currentArmyEntityLvl);
            
            var currentArmyLevel = unitTypeData.Level;
            // For example, level 4 with a cap of 6 becomes 5, while level 6 with a cap of 6 stays
            // 6 and the command returns before any signal.
            unitTypeData.Level = Mathf.Min(unitTypeData.Level + 1, maxArmyEntityLevel);

            if (currentArmyLevel == unitTypeData.Level)
            {
                return;
            }

            var ongoingResearch = ResearchService.GetOngoingResearch(ResearchType.ArmyTroop);
            if (ongoingResearch != null)
            {
                // Runs only while a troop research is ongoing and happens before any signal is
                // dispatched.
                ResearchService.SetLastResearchType(ResearchType.ArmyTroop, ongoingResearch.EndTime);
            }

            this.ResearchTypeUpgradedSignal.Dispatch(ResearchType.ArmyTroop, ArmyEntityID);
            this.AddPowerAmountSignal.Dispatch(
                $"{entityInfoViewImmutableModel.NameText} research completed",
                PowerService.GetEntityPowerAtLevel(unitTypeData.EntityType, unitTypeData.Level));

            this.ConstructAlertMessageSignal.Dispatch(
                AlertMessageType.ResearchCompleted,
                new List<object> { (object)entityInfoViewImmutableModel.NameText, unitTypeData.Level + 1 });
            Telemetry.EventUpgradeTroop(unitTypeData.EntityType, unitTypeData.Level);
        }
    }
}
