/*
 * Opens the entity menu through SwitchPopupSignal and logs each run. It dispatches only when no
 * purchase is in progress and the popup state machine does not already hold EntityMenu. A run
 * while the menu is open therefore dispatches nothing.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.command.impl;

    public class OpenEntityMenuCommand : Command
    {
        public OpenEntityMenuCommand() { }

        [Inject] public PurchaseModel purchaseModel { get; set; }
		[Inject] public SwitchPopupSignal switchPopupSignal { get; set; }

        [Inject] public UserInterfaceModel UserInterfaceModel { get; set; }

        public override void Execute()
        {
            UnityEngine.Debug.Log("OpenEntityMenuCommand");
            if (!purchaseModel.Purchasing && !IsEntityModelOpen())
                switchPopupSignal.Dispatch(UserInterfaceCommandType.OpenEntityMenu);
        }

        private bool IsEntityModelOpen()
        {
            return UserInterfaceModel.PopupStateMachine.States.Contains(UserInterfaceStateType.EntityMenu);
        }
    }
}
