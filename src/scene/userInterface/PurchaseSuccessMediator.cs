/*
 * Closes the purchase-success notice from any of its three buttons and forwards button sounds. It
 * shows no purchase details itself.
 */
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Every button closes the notice.
    /// </summary>
    public class PurchaseSuccessMediator : Mediator
    {
        [Inject] public PurchaseSuccessView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            // Ok, close and background share one handler, so there is no outcome other than hiding
            // the notice.
            View.OkButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.ButtonClicked += HandleSound;
        }

        /// <summary>
        /// Removes exactly the listeners OnRegister added. Keep the two lists the same.
        /// </summary>
        public override void OnRemove()
        {
            View.OkButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleClose()
        {
            // Hides by state type, so UIControllerNew decides what unloading means.
            UIController.Hide(UserInterfaceStateType.PurchaseSuccess);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
