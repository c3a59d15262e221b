/*
 * Fixes the generic finite state machine and its transition type to obstacle states and obstacle
 * commands, with no members added.
 */
namespace jalnemex.strategy.entity.obstacle
{
    internal class ObstacleFiniteStateMachine : jalnemex.finiteStateMachine.FiniteStateMachine<ObstacleStateType, ObstacleFiniteStateMachineTransition, ObstacleCommandType>
    {
    } // ObstacleFiniteStateMachine


    public class ObstacleFiniteStateMachineTransition : jalnemex.finiteStateMachine.FiniteStateMachineTransition<ObstacleStateType, ObstacleCommandType>
    {
    }  // ObstacleFiniteStateMachineTransition
}
