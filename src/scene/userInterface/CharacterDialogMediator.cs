/*
 * Mediator for the character dialog: it shows CharacterDialogModel.Text on register and re-reads
 * the model each time CharacterDialogUpdateSignal fires. It turns background clicks into
 * CharacterDialogClickSignal. Listeners added in OnRegister are removed in OnRemove.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class CharacterDialogMediator : Mediator
    {
        [Inject]
        public CharacterDialogView View { get; set; }

        [Inject]
        public CharacterDialogModel CharacterDialogModel { get; set; }

        [Inject]
        public CharacterDialogClickSignal CharacterDialogClickSignal { get; set; }

        [Inject]
        public CharacterDialogUpdateSignal CharacterDialogUpdateSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void OnRegister()
        {
            // Setup sets the text without animation; later changes go through UpdateText, which
            // replays the talk and bubble animations.
            View.Setup(CharacterDialogModel.Text);
            View.BackgroundButton.onClick.AddListener(HandleClick);
            CharacterDialogUpdateSignal.AddListener(HandleUpdate);
        }
        public override void OnRemove()
        {
            CharacterDialogUpdateSignal.RemoveListener(HandleUpdate);
            View.BackgroundButton.onClick.RemoveListener(HandleClick);
        }

        private void HandleUpdate()
        {
            // The signal carries no text, so the model must be updated before the signal is
            // dispatched.
            View.UpdateText(CharacterDialogModel.Text);
        }

        private void HandleClick()
        {
            CharacterDialogClickSignal.Dispatch();
        }
    }
}
