/*
 * Carries the removed obstacle's entity ID and type to ObstacleController for cleanup.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleRemovedSignal : Signal<int,EntityType>
    {
    }
}
