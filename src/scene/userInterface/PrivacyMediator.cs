/*
 * Binds the privacy notice's single accept button to the policy-accepted signal and forwards
 * button sounds. This mediator never hides the notice itself.
 */
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Accepting dispatches ApplicationPrivacyPolicyAccpetedSignal, whose command records the
    /// acceptance, saves it and closes the notice.
    /// </summary>
    public class PrivacyMediator : Mediator
    {
        [Inject] public PrivacyView View { get; set; }
        [Inject] public ApplicationPrivacyPolicyAccpetedSignal ApplicationPrivacyPolicyAccpetedSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            // Accept is the only action bound here. No close or background button lets the player
            // dismiss the notice without accepting.
            View.AcceptButton.onClick.AddListener(HandleAccept);
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.AcceptButton.onClick.RemoveListener(HandleAccept);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleAccept()
        {
            // Can run on every click. Whether repeated dispatches matter depends on the command.
            ApplicationPrivacyPolicyAccpetedSignal.Dispatch();
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
