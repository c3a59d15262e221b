/*
 * Payload-free signal; its command acts on whichever obstacle is selected.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ExecuteSelectedObstacleActionInCurrentStateSignal : Signal
    {
    }
}
