/*
 * Creates a unit for the injected unit type ID. It looks up the type data and its unit model,
 * picks a vacant army camp as home, places the new unit at a building entrance and adds it to the
 * unit repository. On success it loads the unit and plays the troop-ready sound; a missing unit
 * model or a refused add fails the command.
 */
using System;
using System.Linq;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.log;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.player;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.army.controller
{
    public class CreateArmyUnitCommand : Command
    {
        [Inject]
        public int UnitTypeDataID  { get; set; }

		[Inject]
		public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas{ get; set; }

		[Inject]
		public UnitService UnitService{ get; set; }


		[Inject]
		public ICrudRepository<UnitRuntimeData> UnitMutableModels{get;set;}

		[Inject]
		public UnitLoadSignal UnitLoadSignal{ get; set; }

		[Inject]
		public BuildingService BuildingService{ get; set; }

        [Inject]
        public entity.EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal{ get; set; }

        public override void Execute()
        {
			var unitTypeData = UnitTypeDatas.GetByID (this.UnitTypeDataID);
			// Missing type data ends the command without calling Fail, unlike the two later
			// failure paths.
			if (unitTypeData == null)
			{
				return;
			}
			var unitData = UnitService.GetModelByEntityType (unitTypeData.EntityType);
            if (unitData != null)
            {
                // The entrance of the first training center found is preferred as the spawn spot;
                // the camp's entrance is used only when there is none.
                EntityMutableModel entityMutableModel = EntitySetModel.EntityInstances.Values.FirstOrDefault(x => x.Type == EntityType.TrainingCenter);

                // The camp is chosen by the unit's housing space and becomes both the home and the
                // attached building.
                int BuildingID = UnitService.FindVacantArmyCamp(unitData.HousingSpace);
                Coordinate CrudeLocationToDeposit;
                
                if (entityMutableModel != null)
                {
                    BuildingService.GetBuildingEntranceCoordinates(entityMutableModel.ID, out CrudeLocationToDeposit);
                }
                else
                {
                    BuildingService.GetBuildingEntranceCoordinates(BuildingID, out CrudeLocationToDeposit);
                }

                // EntityId takes the unit model's ID while MutableEntityID keeps the injected type
                // data ID; the unit starts in the PeacefulJustCreatedInHomeBase state.
                UnitRuntimeData unit = new UnitRuntimeData
                {
                    HomeBuilding = BuildingID,
                    AttachedBuilding = BuildingID,
                    EntityId = unitData.ID,
                    MutableEntityID = UnitTypeDataID,
                    Coordinate = CrudeLocationToDeposit,
                    UnitType = UnitType.PeacefulJustCreatedInHomeBase
                };

                // Add reports whether the repository stored the unit; the load signal and sound
                // are sent only when it did.
                bool unitWasAdded = UnitMutableModels.Add(unit);
                if (unitWasAdded)
                {
                    this.UnitLoadSignal.Dispatch (unit.ID);
                    PlaySoundTypeSignal.Dispatch(UISoundType.TroopReady);
                }
                else
                {
                    Fail();
                }
            }
            else
            {
                Fail();
            }
        }
    }
}
