/*
 * Handles the exit confirmation popup. Accepting sends the app to the background through Android's
 * moveTaskToBack on Unity's current activity rather than quitting it. Cancel and the background
 * button both hide the ConfirmExit UI state. Sound requests raised by the view are forwarded to
 * PlaySoundTypeSignal, and OnRemove detaches each listener that OnRegister added.
 */
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ConfirmExitMediator : Mediator
    {
        [Inject]
        public ConfirmExitView View { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            View.AcceptButton.onClick.AddListener(HandleAcceptNowButtonClicked);
            View.CancelButton.onClick.AddListener(HandleCancelButtonClicked);
            View.BackgroundButton.onClick.AddListener(HandleCancelButtonClicked);
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.AcceptButton.onClick.RemoveListener(HandleAcceptNowButtonClicked);
            View.CancelButton.onClick.RemoveListener(HandleCancelButtonClicked);
            View.BackgroundButton.onClick.RemoveListener(HandleCancelButtonClicked);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleAcceptNowButtonClicked()
        {
            // Reaches the running activity through the static currentActivity field of the Java
            // UnityPlayer class; the bool returned by moveTaskToBack is not used.
            UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            UnityEngine.AndroidJavaObject jo = jc.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
            jo.Call<bool>("moveTaskToBack", true);
        }

        private void HandleCancelButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.ConfirmExit);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
