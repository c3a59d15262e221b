/*
 * Applies the injected command to the model's popup state machine, then dispatches every state
 * that machine holds afterwards as an array, so listeners get the whole set rather than only the
 * change.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class SwitchPopupCommand : Command
	{
		[Inject] public UserInterfaceModel model { get; set; }
		[Inject] public UserInterfaceCommandType userInterfaceCommandType { get; set; }
		[Inject] public PopupSwitchedSignal popupSwitchedSignal { get; set; }

		public override void Execute()
		{
			Debug.Log("SwitchPopupCommand::" + userInterfaceCommandType);
			model.PopupStateMachine.ExecuteTransition(userInterfaceCommandType);
			popupSwitchedSignal.Dispatch(model.PopupStateMachine.States.ToArray());
		}
	}
}
