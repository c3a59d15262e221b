/*
 * Fixes the generic transition to user-interface states and commands, adding no members.
 */
using jalnemex.finiteStateMachine;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class UserInterfaceFiniteStateMachineTransition : FiniteStateMachineTransition<UserInterfaceStateType, UserInterfaceCommandType> { }
}
