/*
 * A signal that carries an obstacle entity ID and the command to apply to its state machine.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ExecuteObstacleStateTransitionSignal : Signal<int,ObstacleCommandType>
    {
        
    }
}
