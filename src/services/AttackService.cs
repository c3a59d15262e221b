/*
 * Answers targeting queries for attacking entities. It collects candidate buildings or units as
 * TargetReponse records, filters them, sorts them and trims them into a buffer the caller
 * supplies. It also picks one building to attack through a pathfinding search. Building candidates
 * come from the instances in EntitySetModel and must be alive, visible and have target data; unit
 * candidates come from the runtime unit repository and must be in the aggressive-attack state.
 * RequestBuildingOffenceTarget turns each target response in its request into a pooled
 * OffenceResponse and keeps the best one by the request's scoring. Scratch lists, sets and
 * responses come from pools and are handed back before each method returns.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.scene.map;
using System.Collections.Generic;

namespace jalnemex.strategy.services
{
    public class AttackService : IAttackService
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        [Inject]
        public IComponentRepository<TargetData, EntityType> TargetDatas { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }

        [Inject]
        public PathSeeker PathSeeker { get; set; }

        [Inject]
        public BuildingService BuildingService { get; set; }

        [Inject]
        public EntityStealthService EntityStealthService { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        [Inject]
        public MapWeightController MapWeightController { get; set; }

        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        #region ATTACKER-INTERFACE

        /// <summary>
        /// Scans every building instance and builds at most one response per building through
        /// GetBuildingTargetResponse. It sorts by the request's Sorting when one is set and copies
        /// only the first LimitCount responses into buffer. A LimitCount of zero or below copies
        /// none, so the result is false even when candidates exist. Returns true when at least one
        /// response reached buffer.
        /// </summary>
        public bool RequestBuildingTargets(TargetRequest targetRequest, IList<TargetReponse> buffer)
        {
            var targetsDataAvailable = false;
            // The scratch list comes from the pool and goes back through Free before returning;
            // buffer receives the chosen elements, not the list itself.
            var list = ListPool<TargetReponse>.Allocate();
            foreach (var keyPairValue in EntitySetModel.EntityInstances)
            {
                var id = keyPairValue.Key;
                var gameEntity = GameEntity.Building(id);
                var model = keyPairValue.Value;
                if (model == null)
                {
                    continue;
                }
                GetBuildingTargetResponse(targetRequest, gameEntity, list);
            }
            if (targetRequest.Sorting != null)
            {
                list.SmartSort(targetRequest.Sorting);
            }
            var limitSize = targetRequest.LimitCount;
            if (limitSize > 0)
            {
                // Example: with LimitCount 3 and two candidates, indices 0 and 1 are added and
                // index 2 fails the count check, so buffer gets two entries and the result is
                // true.
                for (var i = 0; i < limitSize; i++)
                {
                    if (list.Count > i)
                    {
                        targetsDataAvailable = true;
                        buffer.Add(list[i]);
                    }
                }
            }

            ListPool<TargetReponse>.Free(ref list);
            return targetsDataAvailable;
        }

        /// <summary>
        /// Appends at most one response for the given building to list and reports whether it did.
        /// Any of these cases returns false without touching list: the building is dead, it is not
        /// visible, GameEntityService has no target data for it, or it has no entity model.
        /// </summary>
        public bool GetBuildingTargetResponse(TargetRequest targetRequest, GameEntity gameEntity, IList<TargetReponse> list)
        {

            if (!EntityHealthService.IsAlive(gameEntity))
            {
                return false;
            }

            if (!EntityStealthService.IsVisible(gameEntity.ID))
            {
                return false;
            }
            var targetData = GameEntityService.GetTargetData(gameEntity);
            if (targetData == null)
            {
                return false;
            }
            var entityModel = EntitySetModel.GetEntityModelByID(gameEntity.ID);
            if (entityModel == null)
            {
                return false;
            }

            var targetAdded = false;
            // Distance is measured from the building's center coordinate to the attacker's
            // OffencePosition, unlike the AOE query below, which uses the building's nearest cell.
            var coordinatePosition = GameEntityService.GetCenterCoordinatePosition(gameEntity);
            var distance = Coordinate.Distance(coordinatePosition, targetRequest.OffencePosition);
            var targetResponse = new TargetReponse
            {
                Target = GameEntity.Building(gameEntity.ID),
                TargetData = targetData,
                Coordinate = coordinatePosition,
                Distance = distance,
                TargetReponseType = TargetReponseType.Building
            };
            // A null filter accepts every candidate; otherwise a rejected candidate makes the
            // method return false even though the building passed every other check.
            if (targetRequest.Filter == null || targetRequest.Filter.Filter(targetResponse))
            {
                list.Add(targetResponse);
                targetAdded = true;
            }

            return targetAdded;
        }

        /// <summary>
        /// Collects living units in the aggressive-attack state, with no visibility check, and
        /// orders them with TargetDescriptionComparer.Default rather than the request's Sorting.
        /// Unlike the building query, a LimitCount of zero or below means no limit, so every sorted
        /// candidate is copied into buffer.
        /// </summary>
        public bool RequestUnitTargets(TargetRequest targetRequest, IList<TargetReponse> buffer)
        {
            var targetsDataAvailable = false;
            var list = ListPool<TargetReponse>.Allocate();
            for (var i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                var unitRuntimeData = UnitRuntimeDatas[i];
                if (unitRuntimeData.UnitType != UnitType.AgressiveAttack)
                {
                    continue;
                }

                var gameEntity = GameEntity.Unit(unitRuntimeData.ID);

                if (!EntityHealthService.IsAlive(gameEntity))
                {
                    continue;
                }
                // Target data is looked up by the entity type of the unit's mutable type record,
                // so all units sharing that type share one TargetData.
                var unitTypeData = UnitTypeDatas.GetByID(unitRuntimeData.MutableEntityID);
                var coordinatePosition = unitRuntimeData.Coordinate;
                var distance = Coordinate.Distance(coordinatePosition, targetRequest.OffencePosition);
                var targetData = TargetDatas.GetByOwner(unitTypeData.EntityType);
                var targetResponse = new TargetReponse
                {
                    Target = gameEntity,
                    TargetData = targetData,
                    Coordinate = coordinatePosition,
                    Distance = distance,
                    TargetReponseType = TargetReponseType.Unit
                };
                if (targetRequest.Filter == null || targetRequest.Filter.Filter(targetResponse))
                {
                    list.Add(targetResponse);
                }
            }

            list.Sort(TargetDescriptionComparer.Default);
            for (var i = 0; i < list.Count; i++)
            {
                // Example: with LimitCount 2 and five candidates, the loop breaks at i = 2 after
                // adding two; with LimitCount 0 it never breaks and adds all five.
                if (i >= targetRequest.LimitCount && targetRequest.LimitCount > 0)
                {
                    break;
                }
                var targetResponse = list[i];
                targetsDataAvailable = true;
                buffer.Add(targetResponse);
            }

            ListPool<TargetReponse>.Free(ref list);
            return targetsDataAvailable;
        }

        /// <summary>
        /// For each candidate in the request, produces an OffenceResponse. When MovementPossible is
        /// set, the response comes from a path search; otherwise it comes straight from the stored
        /// distance. The responses are sorted by the request's Scoring, the first is copied into
        /// offenceResponse, and every pooled response is freed. Returns false when no candidate
        /// produced a response, which leaves offenceResponse untouched.
        /// </summary>
        public bool RequestBuildingOffenceTarget(OffenceRequest offenceRequest, OffenceResponse offenceResponse)
        {
            var responses = ListPool<OffenceResponse>.Allocate();
            var entityType = GameEntityService.GetEntityType(offenceRequest.Offence);
            // The weight map for the attacker's entity type supplies the path costs; when no map
            // exists for that type, costs stay null and the search runs without weights.
            var unitTypeMap = MapWeightController.UnitTypeMaps.FindByKey(entityType);
            var costs = unitTypeMap == null ? null : unitTypeMap.Weights;
            var count = offenceRequest.TargetReponses.Count;
            for (var i = 0; i < count; i++)
            {
                var targetReponse = offenceRequest.TargetReponses[i];
                if (offenceRequest.MovementPossible)
                {
                    var entitySize = GameEntityService.GetSize(targetReponse.Target);
                    var maxRange = offenceRequest.MaxRange;
                    var to = targetReponse.Coordinate;
                    var path = ListPool<Node>.Allocate();
                    var walkables = NodeType.Land;
                    var movementMask = offenceRequest.MovementMask;
                    // Air movers search only Air nodes and drop the cost weights. Ground movers
                    // get Buildings and Walls added to their mask before the mask is turned into
                    // walkable node types.
                    if ((movementMask & MovementMask.Air) == MovementMask.Air)
                    {
                        walkables = NodeType.Air;
                        costs = null;
                    }
                    else
                    {
                        movementMask |= MovementMask.Buildings;
                        movementMask |= MovementMask.Walls;
                        walkables = GameEntityService.GetPathfindingMask(movementMask);
                    }

                    // Melee attackers use Land as the sight mask; every other range passes an
                    // empty mask.
                    var sigthMask = offenceRequest.TargetRange == TargetRange.Melee ? NodeType.Land : (NodeType)0;
                    // The target's own cells are gathered into a pooled set and passed as
                    // sight-mask exceptions; the set is freed once the search has run.
                    var pathfindingTargets = PooledHashSet<int>.GetInstance();
                    var ss = GameEntityService.FillCellIDs(targetReponse.Target, pathfindingTargets);
                    var pathfindingSearchParams = new PathfindingSearchParams
                    {
                        Costs = costs,
                        From = offenceRequest.OffencePosition,
                        To = to,
                        Path = path,
                        Range = maxRange,
                        SightMask = sigthMask,
                        Walkables = walkables,
                        SightmaskExceptions = pathfindingTargets,
                    };
                    var found = false;
                    // The target footprint's weights are zeroed during the search so the building
                    // does not block its own approach, then restored. Every footprint cell gets
                    // back its own weight; a footprint of 2 at (4,6) writes indices 4..5 on rows
                    // 6..7 back to the values they held before the search.
                    if (costs != null)
                    {
                        // The footprint is a square of entitySize by entitySize cells starting at
                        // the instance's Coordinates, whose y component serves as the map row.
                        var model = EntityService.GetInstance(targetReponse.Target.ID);
                        var x = (int)model.Coordinates.x;
                        var z = (int)model.Coordinates.y;
                        var tmpx = (int)model.Coordinates.x + entitySize;
                        var tmpz = (int)model.Coordinates.y + entitySize;
                        var saved = ListPool<int>.Allocate();
                        var restoreIndex = 0;
                        for (var dz = z; dz < tmpz; dz++)
                        {
                            for (var dx = x; dx < tmpx; dx++)
                            {
                                // Cells are addressed row by row: with ColumnCount 40, cell (4,6)
                                // maps to index 4 + 6 * 40 = 244.
                                var index = dx + dz * MapModel.ColumnCount;
                                saved.Add(costs[index]);
                                costs[index] = 0;
                            }
                        }
                        found = PathSeeker.Search(pathfindingSearchParams);

                        // These restore loops walk rows and columns in the same order as the save
                        // loops, so restoreIndex reads the saved weights back in the order they
                        // were stored. Changing the order of only one pair of loops would put
                        // weights on the wrong cells.
                        for (var dz = z; dz < tmpz; dz++)
                        {
                            for (var dx = x; dx < tmpx; dx++)
                            {
                                var index = dx + dz * MapModel.ColumnCount;
                                costs[index] = saved[restoreIndex++];
                            }
                        }
                        ListPool<int>.Free(ref saved);
                    }
                    else
                    {
                        found = PathSeeker.Search(pathfindingSearchParams);
                    }
                    pathfindingTargets.Free();
                    if (found)
                    {
                        var response = SharedPools.Default<OffenceResponse>().Allocate();
                        // A pooled response may still carry a path list from earlier use, so the
                        // list is cleared or created before it is filled.
                        ListExtensions.ClearOrNew(ref response.Path);

                        response.Offence = offenceRequest.Offence;
                        // In the moving case both CoordinateDistance and Cost take the search's
                        // TotalCost, so the distance here is a path cost rather than a
                        // straight-line distance.
                        response.CoordinateDistance = pathfindingSearchParams.TotalCost;
                        // A found path only counts when a building stands at the Target cell the
                        // search reports. That building becomes the Defence; otherwise the pooled
                        // response goes straight back to the pool.
                        if (GameEntityService.GetBuildingAtPosition(pathfindingSearchParams.Target, out response.Defence))
                        {
                            for (var j = 0; j < path.Count; j++)
                            {
                                var node = path[j];
                                response.Path.Add(node);
                            }
                            response.PathfindingTarget = pathfindingSearchParams.Target;
                            response.Cost = pathfindingSearchParams.TotalCost;
                            responses.Add(response);
                        }
                        else
                        {
                            SharedPools.Default<OffenceResponse>().Free(ref response);
                        }
                    }
                    // The path list is freed for each candidate whether or not a response was
                    // kept, because its nodes have already been copied into response.Path.
                    ListPool<Node>.Free(ref path);
                }
                else
                {
                    // Without movement, the response aims directly at the candidate with its
                    // stored distance and an empty path, and no pathfinding or building check
                    // takes place.
                    var response = SharedPools.Default<OffenceResponse>().Allocate();
                    response.Offence = offenceRequest.Offence;
                    response.CoordinateDistance = targetReponse.Distance;
                    response.Defence = targetReponse.Target;
                    ListExtensions.ClearOrNew(ref response.Path);
                    response.Path.Clear();
                    responses.Add(response);
                }
            }

            var responseFound = false;
            var count2 = responses.Count;
            if (count2 > 0)
            {
                // After sorting, index 0 holds the chosen response. Its values are copied into the
                // caller's object so that all pooled responses, index 0 included, can be freed
                // right after.
                responses.SmartSort(offenceRequest.Scoring);
                offenceResponse.CopyFrom(responses[0]);
                for (var i = 0; i < count2; i++)
                {
                    var response = responses[i];
                    SharedPools.Default<OffenceResponse>().Free(response);
                }
                responseFound = true;
            }
            ListPool<OffenceResponse>.Free(ref responses);
            return responseFound;
        }

        #region AOE

        /// <summary>
        /// Works like the building query, with three differences. Each building's Coordinate is the
        /// cell inside it nearest to OffencePosition, and its target data is looked up by the
        /// instance model's type. A building whose coordinates BuildingService cannot list is
        /// skipped. A LimitCount below zero copies all candidates, zero copies none, and a positive
        /// value copies at most that many.
        /// </summary>
        public void RequestAoeBuildingTargets(TargetRequest targetRequest, IList<TargetReponse> buffer)
        {
            var list = ListPool<TargetReponse>.Allocate();
            foreach (var keyPairValue in EntitySetModel.EntityInstances)
            {
                var id = keyPairValue.Key;

                var gameEntity = new GameEntity()
                {
                    Type = GameEntityType.Building,
                    ID = id
                };
                if (!EntityHealthService.IsAlive(gameEntity))
                {
                    continue;
                }

                if (!EntityStealthService.IsVisible(id))
                {
                    continue;
                }

                var model = keyPairValue.Value;
                if (model == null)
                {
                    continue;
                }

                var targetData = TargetDatas.GetByOwner(model.Type);
                if (targetData == null)
                {
                    continue;
                }

                var internalId = model.ID;
                var entityModel = EntitySetModel.GetEntityModelByID(internalId);
                if (entityModel == null)
                {
                    continue;
                }

                var allCoordinates = ListPool<Coordinate>.Allocate();
                if (BuildingService.GetCoordinatesWithinBuilding(internalId, allCoordinates))
                {
                    // The shared default comparer has its From set before each sort, so the
                    // ordering follows the current request's OffencePosition; after the sort,
                    // element 0 is the nearest cell.
                    var comparer = CoordinateDistanceComparer.Default;
                    comparer.From = targetRequest.OffencePosition;
                    allCoordinates.SmartSort(comparer);
                    var coordinatePosition = allCoordinates[0];

                    var distance = Coordinate.Distance(coordinatePosition, targetRequest.OffencePosition);
                    var targetResponse = new TargetReponse
                    {
                        Target = GameEntity.Building(internalId),
                        TargetData = targetData,
                        Coordinate = coordinatePosition,
                        Distance = distance,
                        TargetReponseType = TargetReponseType.Building
                    };
                    if (targetRequest.Filter == null || targetRequest.Filter.Filter(targetResponse))
                    {
                        list.Add(targetResponse);
                    }
                }
                // Freed on every pass through the loop, whether or not the building produced a
                // response.
                ListPool<Coordinate>.Free(ref allCoordinates);
            }
            if (targetRequest.Sorting != null)
            {
                list.SmartSort(targetRequest.Sorting);
            }
            var limitSize = targetRequest.LimitCount;
            if (limitSize < 0)
            {
                buffer.AddRange(list);
            }
            else if (limitSize > 0)
            {
                for (var i = 0; i < limitSize; i++)
                {
                    if (list.Count > i)
                    {
                        buffer.Add(list[i]);
                    }
                }
            }
            ListPool<TargetReponse>.Free(ref list);
        }

        #endregion
        #endregion
    }
}
