/*
 * Recomputes each pathfinding node's type from the map's entity mask, so the search knows which
 * tiles are passable. Execute refreshes the mask and builds a set of walk-through tiles inside
 * army camps and training centers. It then visits every node. A tile under a living wall becomes
 * Wall. A tile under another living building becomes Building unless it is reachable. Empty tiles
 * and tiles of dead buildings become Land. GetTileIDs builds the walk-through set by asking
 * GetWalkableTileIDs for each qualifying entity's footprint.
 */
using jalnemex.core.pools;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.map;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.pathfinding
{

    public class UpdateWalkableNodesSignal : strange.extensions.signal.impl.Signal
    {
    }

    
    public class UpdateWalkableNodesCommand : Command
    {

        public UpdateWalkableNodesCommand() { }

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

        public override void Execute()
        {
            // The mask must be refreshed before the loop below reads MapModel.EntityMask;
            // otherwise nodes would reflect stale building positions.
            MapModel.UpdateEntityMask();
            // The set comes from a pool and is handed back by Free after the loop, so it must not
            // be kept past this method.
            PooledHashSet<int> pooledHashSet = PooledHashSet<int>.GetInstance();
            GetTileIDs(pooledHashSet);
            for (var row = 0; row < PathSeekerModel.RowCount; row++)
            {
                for (var column = 0; column < PathSeekerModel.ColumnCount; column++)
                {
                    // The grid is indexed column first, then row.
                    var node = PathSeekerModel.NodeSearchFieldMap[column, row];
                    var tileId = node.TileID;
                    var entityID = MapModel.EntityMask[tileId];
                    // A positive mask value means a building stands on the tile; a building that
                    // is not alive is treated as empty ground.
                    if (entityID > 0 && EntityHealthService.IsAlive(EntityHealthService.GetInstance(GameEntity.Building(entityID))))
                    {
                        var entityType = EntityService.GetType(entityID);
                        if (entityType == EntityType.Wall)
                        {
                            node.Type = NodeType.Wall;
                        }
                        else
                        {
                            // Because && binds tighter than ||, the tile counts as reachable when
                            // the in-range mask value is -1, or when the tile is in the
                            // walk-through set from GetTileIDs.
                            var isReachable = MapModel.EntityMask.Length > tileId && MapModel.EntityMask[tileId] == -1 || pooledHashSet.Contains(tileId);
                            node.Type = isReachable ? NodeType.Land : NodeType.Building;
                        }
                    }
                    else
                    {
                        node.Type = NodeType.Land;
                    }
                }
            }

            pooledHashSet.Free();                
        }

        public void GetTileIDs(HashSet<int> buffer)
        {
            // Keeps only entity instances whose view description type is ArmyCamp or
            // TrainingCenter; this is evaluated lazily during the foreach below.
            IEnumerable<KeyValuePair<int, EntityMutableModel>> buildingsWalkWithin = EntitySetModel.EntityInstances.Where(x => EntityService.GetEntityViewDescription(x.Value.ID).Type == EntityType.ArmyCamp || EntityService.GetEntityViewDescription(x.Value.ID).Type == EntityType.TrainingCenter);
            foreach (KeyValuePair<int, EntityMutableModel> instance in buildingsWalkWithin)
            {
                int key = instance.Key;
                // The model is looked up again by key, and entities without a model are skipped.
                EntityMutableModel entityModelByID = EntitySetModel.GetEntityModelByID(key);
                if (entityModelByID != null)
                {
                    EntityViewImmutableModel entityViewDescription = EntityService.GetEntityViewDescription(key);
                    // A pooled list is taken for each entity and returned after its tiles are
                    // copied into the shared buffer.
                    List<int> tileIDs = ListPool<int>.Allocate();
                    GetWalkableTileIDs(entityViewDescription.Type, entityModelByID.Coordinates, entityViewDescription.Size, tileIDs);
                    for (int i = 0; i < tileIDs.Count; i++)
                    {
                        buffer.Add(tileIDs[i]);
                    }
                    ListPool<int>.Free(ref tileIDs);
                }
            }
        }

        /// <summary>
        /// Walks a size-by-size footprint in row-major order. Cell (i, j) uses mask entry i*size+j
        /// and map tile (y+i)*ColumnCount+(x+j). For example, with size 2 at position (3,4) and
        /// ColumnCount 10, cell i=1, j=0 reads mask entry 2 and, if that entry is 1, adds tile
        /// 5*10+3 = 53. Types missing from the map add nothing, and so do cells beyond the mask's
        /// length.
        /// </summary>
        public void GetWalkableTileIDs(EntityType entityType, Vector2 position, int size, List<int> tileIDs)
        {
            Dictionary<EntityType, int[]> entityWalkableNodeMap = PathSeekerModel.EntityWalkableNodeMap;
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    int nodeIndex = i * size + j;
                    if (entityWalkableNodeMap.ContainsKey(entityType) && entityWalkableNodeMap[entityType].Length > nodeIndex)
                    {
                        int tileID = Mathf.FloorToInt((position.y + i) * PathSeekerModel.ColumnCount + (position.x + j));
                        if (entityWalkableNodeMap[entityType][nodeIndex] == 1)
                        {
                            tileIDs.Add(tileID);
                        }
                    }
                }
            }

        }
    }
}
