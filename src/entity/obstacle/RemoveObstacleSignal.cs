using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
    /// <summary>
    /// Carries the entity ID of an obstacle to remove; ObstacleController handles it.
    /// </summary>
    public class RemoveObstacleSignal : Signal<int>
    {
    }
}
