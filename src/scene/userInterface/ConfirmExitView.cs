/*
 * Holds the cancel, background and accept buttons that ConfirmExitMediator wires up, with click
 * sounds coming from SoundView.
 */
using jalnemex.strategy.sound;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class ConfirmExitView : SoundView
    {
        [UnityEngine.SerializeField]
        public Button CancelButton;
        [UnityEngine.SerializeField]
        public Button BackgroundButton;
        [UnityEngine.SerializeField]
        public Button AcceptButton;
    }
}
