/*
 * Rebuilds the walkability type of every node in the path seeker grid from the map's entity mask
 * and the living buildings on it. UpdateWalkableNodes refreshes the mask, asks GetTileIDs for the
 * tiles of army camps and training centres that their walkable layouts mark as passable, and then
 * sets each node to Wall, Building or Land. GetWalkableTileIDs turns one entity's size-by-size
 * layout into map tile IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace pathfinding.controller
{
    using jalnemex.strategy.pathfinding;

    using jalnemex.strategy.scene.map;

    using jalnemex.strategy.entity;
    using jalnemex.strategy.core;
    using jalnemex.strategy.entity.health;
    using jalnemex.strategy.pathfinding.controller;

    using System.Linq;

    using jalnemex.core.pools;

    using Debug = UnityEngine.Debug;

    public class PathSeekerService
    {
        #region Dependencies

        [Inject]
        public PathSeekerModel PathSeekerModel { get; set; }
        [Inject]
        public MapModel MapModel { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        #endregion

        public void UpdateWalkableNodes()
        {
            // The mask is refreshed first, since each node's type below is derived from it.
            MapModel.UpdateEntityMask();

            // Pooled set of tile IDs that army camps and training centres leave passable; it is
            // returned with Free once the loop is done.
            PooledHashSet<int> noDeleteMapTileBuffer = PooledHashSet<int>.GetInstance();
            this.GetTileIDs(noDeleteMapTileBuffer);

            for (int y = 0; y < PathSeekerModel.RowCount; y++)
            {
                for (int x = 0; x < PathSeekerModel.ColumnCount; x++)
                {
                    Node node = PathSeekerModel.NodeSearchFieldMap[x, y];
                    int tileID = node.TileID;

                    int orbID = MapModel.EntityMask[tileID];
                    EntityHealthService entityHealthService = this.EntityHealthService;
                    // A tile counts as occupied only when its mask ID is above 0 and that building
                    // is alive; any other tile becomes Land.
                    bool isOccupied = orbID > 0 && entityHealthService.IsAlive(entityHealthService.GetInstance(GameEntity.Building(orbID)));
                    if (isOccupied)
                    {
                        EntityType entityType = this.EntityService.GetType(orbID);

                        if (entityType == EntityType.Wall)
                        {
                            node.Type = NodeType.Wall;
                        }
                        else
                        {
                            // && binds tighter than ||, so a tile in the reserved set becomes Land
                            // whatever the mask test gives, keeping those camp and training-centre
                            // tiles walkable.
                            bool isRoad = MapModel.EntityMask.Length > tileID && MapModel.EntityMask[tileID] == -1 || noDeleteMapTileBuffer.Contains(tileID);
                            if (isRoad)
                            {
                                node.Type = NodeType.Land;
                            }
                            else
                            {
                                node.Type = NodeType.Building;
                            }
                        }

                        if (entityType == EntityType.Tumbstone)
                        {
                            Debug.LogError("Path seekere tumbstone");
                        }
                    }
                    else
                    {
                        EntityType entityType = this.EntityService.GetType(orbID);

                        if (entityType == EntityType.Tumbstone)
                        {
                            Debug.LogWarning("Path seekere tumbstone");
                        }

                        node.Type = NodeType.Land;
                    }
                }
            }

            noDeleteMapTileBuffer.Free();
        }

        /// <summary>
        /// Adds to buffer the walkable tile IDs of every army camp and training centre in the
        /// entity set; the HashSet drops tiles listed twice. Entities whose model cannot be found
        /// by ID are skipped.
        /// </summary>
        public void GetTileIDs(HashSet<int> buffer)
        {
            IEnumerable<KeyValuePair<int, EntityMutableModel>> reservedTileMapEntities =
                this.EntitySetModel.EntityInstances.Where(
                    x => this.EntityService.GetEntityViewDescription(x.Value.ID).Type
                         == EntityType.ArmyCamp || this.EntityService.GetEntityViewDescription(x.Value.ID).Type == EntityType.TrainingCenter);

            foreach (KeyValuePair<int, EntityMutableModel> entityViewImmutableModel in reservedTileMapEntities)
            {
                int entityID = entityViewImmutableModel.Key;
                EntityMutableModel base1 = entityViewImmutableModel.Value;

                // set occupied mapIDs an empty spot
                EntityMutableModel entityMutableModel = this.EntitySetModel.GetEntityModelByID(entityID);
                if (entityMutableModel == null)
                {
                    continue;
                }

                EntityViewImmutableModel entityViewDescription = this.EntityService.GetEntityViewDescription(entityID);
                // The pooled list is filled for one entity and released with ListPool.Free before
                // the next.
                List<int> tileIDs = ListPool<int>.Allocate();
                this.GetWalkableTileIDs(
                    entityViewDescription.Type, 
                    entityMutableModel.Coordinates, 
                    entityViewDescription.Size,
                    tileIDs);

                for (int tileIter = 0; tileIter < tileIDs.Count; tileIter++)
                {
                    buffer.Add(tileIDs[tileIter]);
                }

                ListPool<int>.Free(ref tileIDs);
            }
        }

        /// <summary>
        /// Appends, without clearing tileIDs, the map tile of each 1 in the type's size-by-size
        /// row-major layout. A type with no layout adds nothing, and entries past the layout's end
        /// are skipped. Example: position (4,2), size 2, ColumnCount 20, x = 1, y = 1 gives tile 3
        /// * 20 + 5 = 65.
        /// </summary>
        public void GetWalkableTileIDs(EntityType entityType, Vector2 position, int size, List<int> tileIDs)
        {
            Dictionary<EntityType, int[]> entityWalkableNodeMap = this.PathSeekerModel.EntityWalkableNodeMap;
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    int i = y * size + x;

                    if (entityWalkableNodeMap.ContainsKey(entityType) && entityWalkableNodeMap[entityType].Length > i)
                    {
                        int tileID = Mathf.FloorToInt((position.y + y) * this.PathSeekerModel.ColumnCount + (position.x + x));
                        if (entityWalkableNodeMap[entityType][i] == 1)
                        {
                            tileIDs.Add(tileID);
                        }
                    }
                }
            }
        }
    }
}
