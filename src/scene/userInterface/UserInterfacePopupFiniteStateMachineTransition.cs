/*
 * Fixes the nondeterministic transition to user-interface states and commands, adding no members.
 */
using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.scene.userInterface
{
	public class UserInterfacePopupFiniteStateMachineTransition : NondeterministicFiniteStateMachineTransition<UserInterfaceStateType, UserInterfaceCommandType> { }
}
