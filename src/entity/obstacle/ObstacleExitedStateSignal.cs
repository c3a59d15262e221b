/*
 * A signal that carries an obstacle entity ID and the state it has just left.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleExitedStateSignal : Signal<int,ObstacleStateType>
    {
    }
}
