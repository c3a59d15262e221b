/*
 * Closes the generic finite state machine over user-interface states, their transition type and
 * command triggers.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.scene.userInterface
{
	class UserInterfaceFiniteStateMachine : jalnemex.finiteStateMachine.FiniteStateMachine<UserInterfaceStateType, UserInterfaceFiniteStateMachineTransition, UserInterfaceCommandType> { }
}
