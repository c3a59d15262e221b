/*
 * Binds the generic finite state machine to entity view states, transitions and commands, and adds
 * nothing of its own.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity
{
	public class EntityViewFiniteStateMachine : FiniteStateMachine<EntityViewStateType, EntityViewFiniteStateMachineTransition, EntityViewCommandType>
	{}
}
