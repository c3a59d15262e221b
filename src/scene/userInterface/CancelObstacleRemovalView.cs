/*
 * View for the popup that asks whether to stop an obstacle removal: it exposes four buttons for
 * the mediator and fills the description by formatting a localized template with the entity name.
 * Button sounds come from SoundView.
 */
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class CancelObstacleRemovalView : SoundView
    {
        #region property fields

        [SerializeField]
        public Button CancelButton = null;

        [SerializeField]
        public Button BackgroundButton = null;

        [SerializeField]
        public Button AcceptButton = null;

        [SerializeField]
        public Button CloseButton = null;

        [SerializeField]
        private TextMeshProUGUI DescriptionText = null;
        #endregion

        #region Public methods

        internal void SetDescription(string format, string name)
        {
            // For example, the template "Stop removing {0}?" with the name "Rock" gives "Stop
            // removing Rock?".
            this.DescriptionText.text = string.Format(format, name);
        }

        #endregion
    }
}
