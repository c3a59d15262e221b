/*
 * Handles a deploy request at the injected coordinate. It first checks whether any troop is still
 * waiting to deploy, then whether the tile allows placement, and either spawns the selected unit
 * or raises an alert. When no troops remain, the all-deployed alert wins over every tile check. A
 * masked or blocked tile gives the red-area alert plus the restricted-area signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.strategy.alerts;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.player;
using UnityEngine;

namespace jalnemex.strategy.army
{
    public class DeploySelectedArmyUnitCommand : Command
    {
		/// <summary>
		/// Entity types a troop may stand on; a tile holding an entity of any other type is refused
		/// even when the map reports it placeable.
		/// </summary>
		public static readonly HashSet<EntityType> TroopsCanBeDeployedOn = new HashSet<EntityType> (EntityTypeEqualityComparer.Default) 
		{ 
			EntityType.TeslaTower, 
			EntityType.OilTrap, 
			EntityType.GraveTrap, 
			EntityType.SparkCloud, 
			EntityType.NapalmTrap, 
			EntityType.TeslaCloud, 
			EntityType.Altar, 
			EntityType.Junk, 
			EntityType.Tires, 
			EntityType.Log,
			EntityType.Tree1,
			EntityType.Tree2,
			EntityType.Rock1,
			EntityType.Rock2
		};

		[Inject]
		public services.BattleBaseUnitService BattleBaseUnitService{ get; set; }

		[Inject]
		public MapModel MapModel{ get; set; }

		[Inject]
		public UnitService UnitService{ get; set; }

		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public EntityBorderModel EntityBorderModel{ get; set; }

		[Inject]
		public TroopDeployedInRestrictedAreaSignal TroopDeployedInRestrictedAreaSignal{ get; set; }

		[Inject]
		public ConstructAlertMessageSignal ConstructAlertMessageSignal{ get; set; }

		[Inject]
		public Coordinate Coordinate{ get; set; }

        public override void Execute()
        {
            bool allTroopsDeployed = true;
            bool isPlaceable = true;

            // A type counts as waiting when at least one of its units is not yet AgressiveAttack;
            // finding one such unit stops the scan.
            foreach (EntityType type in UnitService.GetBattleUnitTypes())
            {
                List<UnitRuntimeData> units = new List<UnitRuntimeData>();
                if (UnitService.GetUnitsByType(type, units))
                {
                    units.Remove(x => x.UnitType == UnitType.AgressiveAttack);
                    if (units.Count > 0)
                    {
                        allTroopsDeployed = false;
                        break;
                    }
                }
            }

            int placeableID;
            isPlaceable = MapModel.IsTroopPlaceable(Coordinate, out placeableID);

            // placeableID names the entity on the tile; when no model is found, the map's own
            // verdict stands.
            EntityMutableModel model = EntitySetModel.GetEntityModelByID(placeableID);
            if (model != null)
            {
                if (!TroopsCanBeDeployedOn.Contains(model.Type))
                {
                    isPlaceable = false;
                }
            }

            // With troops left, spawning needs both a zero border mask ID at the coordinate and a
            // placeable tile; a nonzero mask or a refused tile falls through to the alert branch.
            if (allTroopsDeployed)
            {
                ConstructAlertMessageSignal.Dispatch(AlertMessageType.AllForcesDeployed, new List<object>());
            }
            else if (EntityBorderModel.GetMaskID(Coordinate, MapModel.ColumnCount) == 0 && isPlaceable)
            {
                BattleBaseUnitService.SpawnSelectedUnit(Coordinate);
            }
            else
            {
                ConstructAlertMessageSignal.Dispatch(AlertMessageType.CantDeployTroopsInRed, new List<object>());
                TroopDeployedInRestrictedAreaSignal.Dispatch();
            }
        }
    }
}
