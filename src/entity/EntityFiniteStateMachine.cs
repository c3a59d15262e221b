/*
 * Binds the generic finite state machine and its transition type to entity states and entity
 * commands, adding no members of its own.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity
{
    public class EntityFiniteStateMachine : FiniteStateMachine<
        EntityStateType, 
        EntityFiniteStateMachineTransition,
        EntityCommandType>
    {
    }

    public class EntityFiniteStateMachineTransition : FiniteStateMachineTransition<EntityStateType, EntityCommandType>
    {
    }
}
