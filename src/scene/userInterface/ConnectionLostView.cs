/*
 * Exposes the reload and background buttons that ConnectionLostMediator listens to.
 */
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class ConnectionLostView : View
    {
        [UnityEngine.SerializeField]
        public Button ReloadButton;
        [UnityEngine.SerializeField]
        public Button BackgroundButton;
    }
}
