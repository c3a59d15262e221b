/*
 * Sets the privacy-accepted flag, requests a model save so the flag outlives the session, and then
 * hides the privacy screen.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.scene.userInterface;
namespace jalnemex.strategy.application.contorller
{
    public class ApplicationPrivacyPolicyAccpetedCommand : Command
    {
        [Inject]
        public ApplicationModel ApplicationModel { get; set; }

        [Inject]
        public SaveApplicationModelSignal SaveApplicationModelSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {
            ApplicationModel.PrivacyAccepted = true;

            SaveApplicationModelSignal.Dispatch();

            // Hiding comes after the save request, so the flag is already set when the screen
            // closes.
            UIController.Hide(UserInterfaceStateType.Privacy);
        }
    }
}
