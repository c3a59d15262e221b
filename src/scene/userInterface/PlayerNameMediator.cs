/*
 * Binds the player-name prompt to the profile model. It fills the input with the current name,
 * changes the name on a non-empty confirm, and otherwise postpones the change. Confirm and
 * postpone both clear IsChangingName and hide the prompt. Only postponing also sets
 * NameChangedPostponed and resets LoadingModel.PlayerNameTime.
 */
using jalnemex.strategy.playerProfile.controller;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The player-name prompt. Confirming changes the name; closing or "later" postpones it, and
    /// the prompt comes back once the player-name timeout has passed again.
    /// </summary>
    public class PlayerNameMediator : Mediator
    {
        [Inject] public PlayerNameView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
        [Inject] public LoadingModel LoadingModel { get; set; }
        [Inject] public ChangePlayerNameSignal ChangePlayerNameSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            // Prefilled with the current name, so confirming without edits sends the same name
            // again.
            View.NameInput.text = PlayerProfileModel.Name;
            View.ConfirmButton.onClick.AddListener(HandleConfirm);
            View.LaterButton.onClick.AddListener(HandleLater);
            // Close shares Later's handler, so dismissing the prompt any way counts as postponing.
            View.CloseButton.onClick.AddListener(HandleLater);
            View.ButtonClicked += HandleSound;
        }

        /// <summary>
        /// Removes exactly the listeners OnRegister added. The two methods must change together, or
        /// handlers pile up on a reused view.
        /// </summary>
        public override void OnRemove()
        {
            View.ConfirmButton.onClick.RemoveListener(HandleConfirm);
            View.LaterButton.onClick.RemoveListener(HandleLater);
            View.CloseButton.onClick.RemoveListener(HandleLater);
            View.ButtonClicked -= HandleSound;
        }

        /// <summary>
        /// An empty name keeps the prompt open.
        /// </summary>
        private void HandleConfirm()
        {
            // Trimming means a name of only spaces becomes empty and is refused, while "  Hero "
            // is saved as "Hero".
            var name = View.NameInput.text.Trim();
            if (name == string.Empty)
            {
                return;
            }

            // The signal goes out before the prompt hides, so the change is requested even though
            // the view disappears right after.
            ChangePlayerNameSignal.Dispatch(name);
            PlayerProfileModel.IsChangingName = false;
            UIController.Hide(UserInterfaceStateType.PlayerName);
        }

        /// <summary>
        /// The timeout is counted again from now.
        /// </summary>
        private void HandleLater()
        {
            // Only this path sets the postponed flag. A confirmed name leaves it untouched.
            PlayerProfileModel.NameChangedPostponed = true;
            PlayerProfileModel.IsChangingName = false;
            LoadingModel.PlayerNameTime = 0;
            UIController.Hide(UserInterfaceStateType.PlayerName);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
