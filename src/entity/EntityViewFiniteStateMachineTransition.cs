/*
 * Binds the generic state machine transition to entity view state and command types, and adds
 * nothing of its own.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.entity
{
	public class EntityViewFiniteStateMachineTransition : FiniteStateMachineTransition<EntityViewStateType, EntityViewCommandType>
	{}
}
