/*
 * Upgrades a whole selection of walls at once. It runs only when every selected entity is a wall
 * and builder settings list walls as instant upgrades. Each wall that may get an upgrade contract
 * and is below max level has its contract collected immediately, and the power of its next level
 * is added to a running total. The total is then dispatched once, the wall row is reselected and
 * the entity set is saved. EntitySetModel.WallRowUpgrading stays true for the duration of the
 * loop.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.power;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class StartUpgradingSelectedEntitiesCommand : Command
    {
        [Inject]
        public EntityService              EntityService             { get; set; }
        [Inject]
        public EntityUpgradeService       EntityUpgradeService      { get; set; }
        [Inject]
        public EntitySetModel             EntitySetModel            { get; set; }
        [Inject]
        public PowerService PowerService { get; set; }
        [Inject]
        public SaveEntitySetModelSignal   SaveEntitySetModelSignal  { get; set; }
        [Inject]
        public ContractService            ContractService           { get; set; }
        
        [Inject]
        public SelectWallRowSignal  SelectWallRowSignal { get; set; }
        
        [Inject]
        public jalnemex.strategy.contracts.controllers.ContractCollectSignal ContractCollectSignal { get; set; }

        [Inject]
        public jalnemex.strategy.alerts.ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        [Inject]
        public jalnemex.strategy.scene.userInterface.EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
               
        [Inject]
        public AddPowerAmountSignal       AddPowerAmountSignal      { get; set; }
        [Inject]
        public jalnemex.core.persistance.GameConfigs GameConfigs { get; set; }

        public override void Execute()
        {
            var builderSettingConfig = GameConfigs.GetValue<jalnemex.strategy.entity.builder.BuilderSettingConfig>();
            //instant buildable
            if (EntityService.AreAllSelectedOfType(EntityType.Wall)
                && builderSettingConfig.InstantUpgrades.Contains(EntityType.Wall))
            {
                // Copies the selected IDs into a separate list, so the loop walks a fixed
                // snapshot.
                var wallIds           = new List<int>(EntityService.GetSelectedEntityIDs());
                int lastLevel = 0;
                var levels = new List<int>();

                int wallPower         = 0;
                
                // Set before the first collect and cleared after the row is reselected, so
                // anything reading the flag during that span sees true.
                EntitySetModel.WallRowUpgrading = true;
                for (int i = 0; i < wallIds.Count; i++)
                {
                    var wallEntity    = EntityService.GetInstance(wallIds[i]);
                    var canCreateUpgradeContract = ContractService.CanCreateUpgradeContract(wallEntity);
                    if (canCreateUpgradeContract)
                    {
                        // Created before the max-level check, and never passed to CreateContract
                        // here; only contracts that pass the check are collected.
                        var contract = ContractService.CreateUpgradeContract(wallEntity.ID);
                        
                        // Level is read before the collect, so it is the level the wall is
                        // leaving.
                        lastLevel    = EntityService.GetLevel(wallIds[i]);
                        if (EntityUpgradeService.IsUpgradeable(EntityType.Wall, lastLevel))
                        {
                            ContractCollectSignal.Dispatch(contract);
                            levels.Add(lastLevel);
                            // Adds the power at the new level; for example, walls at levels 3 and
                            // 4 add the powers for levels 4 and 5.
                            wallPower += PowerService.GetEntityPowerAtLevel(wallEntity.Type, lastLevel+1);
                        }
                    }
                }
				// Dispatched once for the whole row, even when the total is zero.
				AddPowerAmountSignal.Dispatch("Wall upgrades completed", wallPower);
                // Reselects the row from the currently selected entity ID after all upgrades.
                SelectWallRowSignal.Dispatch(EntityService.GetSelectedEntityID());

                EntitySetModel.WallRowUpgrading = false;
                SaveEntitySetModelSignal.Dispatch();
            }
        }
    }
}
