/*
 * Handles the rate prompt's four buttons. Rate opens the store page and then closes the prompt;
 * later, close and background only close it. No choice is recorded here, so anything about showing
 * the prompt again is left to other code.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Rating opens the game's store page; every button closes the prompt. How often it shows is
    /// decided by CheckRateUsCommand.
    /// </summary>
    public class RateUsMediator : Mediator
    {
        [Inject] public RateUsView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public Config Config { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            View.RateButton.onClick.AddListener(HandleRate);
            // Later, close and background are treated alike, so none of them is distinguished from
            // another.
            View.LaterButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.RateButton.onClick.RemoveListener(HandleRate);
            View.LaterButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleRate()
        {
            // The address is always built with the Android market scheme and
            // Config.General.StoreId_Android as the id, whatever platform runs.
            Application.OpenURL("market://details?id=" + Config.General.StoreId_Android);
            // Closing follows the open request, so the prompt is gone when the player comes back
            // to the game.
            HandleClose();
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.RateUs);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
