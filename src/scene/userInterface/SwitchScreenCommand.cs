/*
 * Applies the injected command to the model's screen state machine; unlike the popup switch, it
 * dispatches no signal afterwards.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class SwitchScreenCommand : Command
	{
		[Inject] public UserInterfaceModel model { get; set; }
		[Inject] public UserInterfaceCommandType userInterfaceCommandType { get; set; }

		public override void Execute()
		{
			model.StateMachine.ExecuteTransition(userInterfaceCommandType);
		}
	}
}
