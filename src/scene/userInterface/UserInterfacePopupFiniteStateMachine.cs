/*
 * Closes the nondeterministic state machine over user-interface states and commands; its States
 * collection is what the popup switch dispatches.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.scene.userInterface
{
	class UserInterfacePopupFiniteStateMachine : NondeterministicFiniteStateMachine<UserInterfaceStateType, UserInterfacePopupFiniteStateMachineTransition, UserInterfaceCommandType> { }
}
