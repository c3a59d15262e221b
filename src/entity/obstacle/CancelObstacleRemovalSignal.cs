/*
 * Signal with a single int payload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class CancelObstacleRemovalSignal : Signal<int>
    {
    }
}
