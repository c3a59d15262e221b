using System.Collections.Generic;
using jalnemex.core.collections;
using UnityEngine;
using jalnemex.strategy.entity.wall;

namespace jalnemex.strategy.entity.wall
{
    /// <summary>
    /// Coordinates of the most recent wall placements in a streak.
    /// </summary>
    public class WallSetModel
    {
        public List<Vector2> PlacementCoordinateHistory = new List<Vector2>();
    }
}
