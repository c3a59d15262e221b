using System.Collections.Generic;
using jalnemex.core.collections;
using UnityEngine;
using jalnemex.strategy.entity.wall;

namespace jalnemex.strategy.entity.wall
{
    /// <summary>
    /// Coordinates of the most recent wall placements in a streak, plus the wall view lookups: each
    /// wall's neighbour flags by ID, the wall ID on each cell, and the rows of walls.
    /// </summary>
    public class WallSetModel
    {
        public List<Vector2> PlacementCoordinateHistory = new List<Vector2>();

        public HashSet<EntityType> EntityTypes = new HashSet<EntityType> { EntityType.Wall };

        public Dictionary<int, WallViewMutableModel> WallViewInstances = new Dictionary<int, WallViewMutableModel>();
        public Dictionary<Vector2, int> CoordinatesToID = new Dictionary<Vector2, int>();

        /// <summary>
        /// Up to two row IDs per wall: one horizontal and one vertical row.
        /// </summary>
        public Dictionary<int, List<int>> WallIDToRowIDs = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> RowIDToWallIDs = new Dictionary<int, List<int>>();

        /// <summary>
        /// All cells are mapped first, so each wall's left and down flags see every other wall.
        /// </summary>
        public void ParseWallViewModels(List<EntityMutableModel> models)
        {
            foreach (EntityMutableModel model in models)
            {
                CoordinatesToID[model.Coordinates] = model.ID;
            }
            foreach (EntityMutableModel model in models)
            {
                WallViewInstances[model.ID] = new WallViewMutableModel(model.ID,
                    CoordinatesToID.ContainsKey(model.Coordinates + Vector2.left),
                    CoordinatesToID.ContainsKey(model.Coordinates + Vector2.down));
            }
        }

        /// <summary>
        /// Maps the new wall's cell and links it both ways: its own left and down flags, and the
        /// left flag of the wall to its right and the down flag of the wall above it.
        /// </summary>
        public void AddWallView(EntityMutableModel model)
        {
            Vector2 coordinates = model.Coordinates;
            CoordinatesToID[coordinates] = model.ID;
            WallViewInstances[model.ID] = new WallViewMutableModel(model.ID,
                CoordinatesToID.ContainsKey(coordinates + Vector2.left),
                CoordinatesToID.ContainsKey(coordinates + Vector2.down));
            SetNeighborFlags(coordinates, true);
        }

        /// <summary>
        /// Unmaps the wall's cell and clears the links the walls to its right and above held to it.
        /// </summary>
        public void RemoveWallView(int entityID)
        {
            foreach (KeyValuePair<Vector2, int> pair in CoordinatesToID)
            {
                if (pair.Value == entityID)
                {
                    CoordinatesToID.Remove(pair.Key);
                    SetNeighborFlags(pair.Key, false);
                    break;
                }
            }
            WallViewInstances.Remove(entityID);
        }

        private void SetNeighborFlags(Vector2 coordinates, bool hasNeighbor)
        {
            int neighborID;
            WallViewMutableModel neighbor;
            if (CoordinatesToID.TryGetValue(coordinates + Vector2.right, out neighborID) && WallViewInstances.TryGetValue(neighborID, out neighbor))
            {
                neighbor.HasNeighborLeft = hasNeighbor;
            }
            if (CoordinatesToID.TryGetValue(coordinates + Vector2.up, out neighborID) && WallViewInstances.TryGetValue(neighborID, out neighbor))
            {
                neighbor.HasNeighborDown = hasNeighbor;
            }
        }
    }
}
