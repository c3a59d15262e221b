/*
 * Logs its run and asks for the entity menu to close, but only when the popup state machine
 * currently holds the EntityMenu state. Closing a menu that is not open dispatches nothing.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.command.impl;

    public class CloseEntityMenuCommand : Command
    {
        public CloseEntityMenuCommand() { }

        [Inject] public UserInterfaceModel userInterfaceModel { get; set; }
        [Inject] public SwitchPopupSignal switchPopupSignal { get; set; }

        public override void Execute()
        {
            UnityEngine.Debug.Log("CloseEntityMenuCommand");
            if (userInterfaceModel.PopupStateMachine.States.Contains(UserInterfaceStateType.EntityMenu))
                switchPopupSignal.Dispatch(UserInterfaceCommandType.CloseEntityMenu);
        }
    }
}
