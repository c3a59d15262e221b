/*
 * Places tombstones around defence buildings after an enemy raid and reacts to tombstone
 * selection. PostConstruct subscribes both handlers, and RemoveBindings unsubscribes the same two.
 * On a raid, the troop count is turned into a grave count using TumbstoneData. The graves are
 * split across defence buildings and placed on the free cells nearest a random point near each
 * building. The homesite update is then requested. Every list is taken from ListPool and returned
 * before the method ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.enemyRaid;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using LitJson;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.tumbstone
{
    public class TumbstoneController
    {
        [Inject]
        public SelectEntitySignal        SelectEntitySignal         { get; set; }
        [Inject]
        public EntitySetModel            EntitySetModel             { get; set; }
        [Inject]
        public EntityService             EntityService              { get; set; }
        [Inject]
        public BuildingService           BuildingService            { get; set; }
        [Inject]
        public MapModel                  MapModel                   { get; set; }
        [Inject]
        public EnemyRaidOccuredSignal    EnemyRaidOccuredSignal     { get; set; }
        [Inject]
        public IReadOnlyRepository<TumbstoneData> TumbstoneData     { get; set; }
        [Inject]
        public HttpService HttpService { get; set; }


        [PostConstruct]
        public void PostConstruct()
        {
            SelectEntitySignal.AddListener(OnSelectEntity);
            EnemyRaidOccuredSignal.AddListener(AddTumbstones);
        }

        public void RemoveBindings()
        {
            SelectEntitySignal.RemoveListener(OnSelectEntity);
            EnemyRaidOccuredSignal.RemoveListener(AddTumbstones);
        }

        private void OnSelectEntity(int id)
        {
            var type = EntityType.Tumbstone;
            // Any selection that isn't a tombstone returns at once.
            if (EntityService.GetType(id) != type)
            {
                return;
            }

            var tumbstones = ListPool<int>.Allocate();
            EntityService.GetEntityIDsOfType(type, tumbstones);
            for (int i = 0; i < tumbstones.Count; i++)
            {
                var tombID   = tumbstones[i];
                EntityMutableModel entityModel = EntityService.GetInstance(tombID);
                if (entityModel == null || entityModel.IsBeingBuilt)
                    continue;
            }
            ListPool<int>.Free(ref tumbstones);
        }

        [Inject]
        public MapService MapService           { get; set; }
        [Inject]
        public global::entity.controller.EntityController EntityController      { get; set; }
        
        private void AddTumbstones(int usedTroopCount)
        {
            int maxTumbCount = GetMaxTumbCount(usedTroopCount);
            var processed    = ListPool<Coordinate>.Allocate();
            var buildingIds  = ListPool<int>.Allocate();

            
            EntityService.GetEntityIDsOfType(EntityService.DefenceTypes, buildingIds);

            // Inside the loop this is always true, so the random split depends only on whether a
            // building is last in the list.
            bool mixedDefenceType = buildingIds.Count > 0;
            

            for (int i = 0; i < buildingIds.Count; i++)
            {
                // Stops once the whole grave count has been handed out.
                if (maxTumbCount == 0) 
                    break;
                
                var defenceEntId = buildingIds[i];
                var defenceEnt   = EntitySetModel.GetEntityModelByID(defenceEntId);
                if (defenceEnt != null)
                {
                    var freeCoords = ListPool<Coordinate>.Allocate();
                    // A building for which this returns false gets no graves and doesn't reduce
                    // the remaining count.
                    if (BuildingService.GetFreeCoordinatesWithinRange(defenceEntId, -1, 1, freeCoords))
                    {
                        int max = maxTumbCount;
                        if (mixedDefenceType && i != buildingIds.Count-1)
                        {
                            // Integer Random.Range excludes the upper bound, so every building but
                            // the last gets 1 to remaining-1 graves (1 when only one is left). The
                            // last gets the rest; for example, 10 remaining may give 4, leaving 6.
                            max = UnityEngine.Random.Range(1,max);
                        }
                        
                        var selectedCoords = ListPool<Coordinate>.Allocate();
                        ScatterGravesAtRandomPoint(freeCoords, selectedCoords, max);
                        // Reduced by the requested number even if fewer free cells were found, so
                        // those graves are not placed elsewhere.
                        maxTumbCount -= max;

                        for (int c = 0; c < selectedCoords.Count; c++)
                        {
                            Coordinate coordinate = selectedCoords[c];
                            // Skips cells already used by an earlier building, whose free area may
                            // overlap this one.
                            if (!processed.Contains(coordinate))
                            {
                                EntityController.AddTumbstone(Coordinate.ToVector2(coordinate));
                                processed.Add(coordinate);
                                freeCoords.Remove(coordinate);
                            }      
                        }
                        
                        ListPool<Coordinate>.Free(ref selectedCoords);
                    }
                    ListPool<Coordinate>.Free(ref freeCoords);
                }
            }
            ListPool<int>.Free(ref buildingIds);
            ListPool<Coordinate>.Free(ref processed);

            // Requested after every raid, whether or not any grave was placed.
            HttpService.Request("update_homesite");
        }

        private Coordinate GetRandom(IList<Coordinate> coordinates)
        {
            var index = UnityEngine.Random.Range(0, coordinates.Count);
            return coordinates[index];
        }

        /// <summary>
        /// Uses the first entry whose inclusive UnitsAttackedMin..UnitsAttackedMax range contains
        /// the count. Otherwise it uses the last entry, and with no entries it returns 1.
        /// </summary>
        public int GetMaxTumbCount(int units)
        {
            var data = this.TumbstoneData.Items().FirstOrDefault(x=>x.UnitsAttackedMin <= units && x.UnitsAttackedMax >= units);
            var lastData = this.TumbstoneData.Items().LastOrDefault();
            
            //there is no data provided so we just return 1 to make sure we always spawn at least one twct
            if (data != null)
            {
                return GetTumbstones(units, data);
            }
            
            if (lastData != null)
            {
                return GetTumbstones(units, lastData);
            }

            return 1;
        }

        /// <summary>
        /// Scales the count by its share of the entry's maximum and by the spread percentage. For
        /// example, 20 units, max 40 and spread 50 give 0.5 × 0.5 × 20 = 5. Zero units give 0. With
        /// the last-entry fallback the share can exceed 1, for example 80 units against max 40.
        /// </summary>
        private int GetTumbstones(int units, TumbstoneData data)
        {
            var lostUnitPercentage = (float)units / data.UnitsAttackedMax;
            // MaxSpreadPercentage is a float, so this is float division and 50 becomes 0.5.
            var maxSpreadPercentage = data.MaxSpreadPercentage / 100;

            var basePercentage = lostUnitPercentage * maxSpreadPercentage;

            return Mathf.CeilToInt(basePercentage * units);
        }

        /// <summary>
        /// Picks a random cell and sorts the source list in place by distance to it. It then copies
        /// up to count of the nearest cells, so the caller's list order changes.
        /// </summary>
        private void ScatterGravesAtRandomPoint(IList<Coordinate> fromCoordinates, IList<Coordinate> targetCoordinates, int count = 5)
        {
            int randomPointIndex = UnityEngine.Random.Range(0, fromCoordinates.Count);
            var randomPoint      = fromCoordinates[randomPointIndex];

            // The shared Default comparer gets its From point set before each sort.
            var comparer = CoordinateDistanceComparer.Default;
            comparer.From = randomPoint;
            fromCoordinates.SmartSort(comparer);
            
            for (int i = 0; i < fromCoordinates.Count; i++)
            {
                if (i == count)
                    break;
                
                targetCoordinates.Add(fromCoordinates[i]);
            }
        }

        /// <summary>
        /// Collects every tombstone ID and removes all of them through the EntityController in one
        /// call.
        /// </summary>
        public void RemoveAll()
        {
            var tumbstones = ListPool<int>.Allocate();
            EntityService.GetEntityIDsOfType(EntityType.Tumbstone, tumbstones);

            EntityController.RemoveEntitities(tumbstones);
            ListPool<int>.Free(ref tumbstones);

        }
    }
}
