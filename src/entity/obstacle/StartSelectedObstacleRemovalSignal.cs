/*
 * Payload-free signal that starts removal of the selected obstacle.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class StartSelectedObstacleRemovalSignal : Signal { }
}
