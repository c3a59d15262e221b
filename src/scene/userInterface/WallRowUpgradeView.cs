/*
 * Holds the wall-row upgrade dialog's buttons and description text, which the mediator wires up
 * and fills.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class WallRowUpgradeView : SoundView
    {
        [SerializeField]
        public Button CloseButton;
        [SerializeField]
        public Button CancelButton;
        [SerializeField]
        public Button BackgroundButton;
        [SerializeField]
        public Button OkButton;
        [SerializeField]
        public TextMeshProUGUI description;

        public void SetDescription(string text)
        {
            description.text = text;
        }

        /// <summary>
        /// OK and Cancel are shown or hidden together, so both appear only when areAllAllowed is
        /// true.
        /// </summary>
        internal void SetAllowed(bool areAllAllowed)
        {
            OkButton.gameObject.SetActive(areAllAllowed);
            CancelButton.gameObject.SetActive(areAllAllowed);
        }
    }
}
