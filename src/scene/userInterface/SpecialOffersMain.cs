/*
 * The main special offers window; both the close button and the background button register under
 * "CLOSE".
 */
using jalnemex.core.ui;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public partial class SpecialOffersMain : UIView<SpecialOffersMain.ViewData>
    {
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;

        void Awake()
        {
            CloseButton.TrySubscribe(this, "CLOSE");
            BackgroundButton.TrySubscribe(this, "CLOSE");
        }

        /// <summary>
        /// Draws nothing, because the window has no state-driven content of its own.
        /// </summary>
        public override void Render()
        {
        }
    }
}
