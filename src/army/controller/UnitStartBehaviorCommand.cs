/*
 * Places a unit when its behavior starts. Using the injected unit ID, it loads the unit's record
 * and runtime behavior, sets the home building and picks a start coordinate by behavior name. It
 * then announces the position and dispatches UnitStartBehaviorSignal with the same ID. The record
 * and the behavior objects are changed in place.
 */
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.army.controller
{
    public class UnitStartBehaviorCommand : Command
    {
        [Inject]
        public int ID { get; set; }

        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public UnitStartBehaviorSignal UnitStartBehaviorSignal { get; set; }

        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public BuildingService BuildingService { get; set; }

        [Inject]
        public ICrudRepository<Contract> Contracts { get; set; }

        [Inject]
        public SetEntityPositionSignal SetEntityPositionSignal { get; set; }

        public override void Execute()
        {
            var unitRecord = UnitMutableModels.GetByID(ID);
            var behavior   = RuntimeBehaviors.GetByOwner(GameEntity.Unit(ID));
            // A unit without a runtime behavior is skipped entirely, and no position or start
            // signal is sent for it.
            if (behavior == null) return;

            var attachedBuilding = unitRecord.AttachedBuilding;
            var homeBuilding     = unitRecord.HomeBuilding;

            behavior.HomeBuilding = GameEntity.Building(homeBuilding);

            // ATTACK and any name not listed here leave the stored coordinate unchanged.
            switch (behavior.Behavior.Name)
            {
                case "BUILDER":
                {
                    Coordinate coordinate;
                    // A contracted builder starts on a random point of the contracted building's
                    // perimeter and is attached to that building.
                    if (unitRecord.HasContract)
                    {
                        var contract = Contracts.GetByID(unitRecord.ContractId);
                        var buildingID = contract.EntityId;
                        coordinate = BuildingService.GetRandomBuildingPerimeterCoordinates(buildingID);
                        unitRecord.Coordinate = coordinate;
                        unitRecord.AttachedBuilding = buildingID;
                        behavior.ContractBuilding = GameEntity.Building(contract.EntityId);
                        behavior.HaveContract = true;
                    }
                    else
                    {
                        // Without a contract the unit goes to its home building's entrance; if
                        // none is found, the stored coordinate stays as it is.
                        var ok = BuildingService.GetBuildingEntranceCoordinates(homeBuilding, out coordinate);
                        if (ok) unitRecord.Coordinate = coordinate;
                    }

                    break;
                }
                case "WANDERER_HOMEBASE":
                {
                    // The entrance of any building may be chosen; the chosen building is written
                    // into behavior.VillagerTargetBuilding through the out parameter.
                    var coordinate = BuildingService.GetRandomBuildingEntranceCoordinate(out behavior.VillagerTargetBuilding);
                    if (!coordinate.IsEmpty) unitRecord.Coordinate = coordinate;
                    break;
                }
                case "ARMY_CAMP_UNIT":
                {
                    // A unit just created in the home base keeps both its type and its coordinate.
                    if (unitRecord.UnitType == UnitType.PeacefulJustCreatedInHomeBase) break;

                    unitRecord.UnitType = UnitType.PeacefulAtHome;
                    var coordinate = BuildingService.GetRandomPointWithinBuilding(homeBuilding);
                    if (!coordinate.IsEmpty) unitRecord.Coordinate = coordinate;
                    break;
                }
                case "ATTACK":
                {
                    break;                    
                }
            }

            // The position info is pooled and freed right after Dispatch returns, so listeners
            // must not keep a reference to it.
            var info = SharedPools.Default<EntityPositionInfo>().Allocate();
            info.GameEntity       = GameEntity.Unit(ID);
            info.Coordinate       = unitRecord.Coordinate;
            SetEntityPositionSignal.Dispatch(info);
            SharedPools.Default<EntityPositionInfo>().Free(ref info);

            // Sent last, so listeners already see the final coordinate in the record.
            UnitStartBehaviorSignal.Dispatch(ID);
        }
    }
}
