using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Shown after the game is unloaded (idle too long, or asked to reload): both buttons reload it.
    /// </summary>
    public class ReloadView : View
    {
        [UnityEngine.SerializeField]
        public Button ReloadButton;
        [UnityEngine.SerializeField]
        public Button BackgroundButton;
    }
}
