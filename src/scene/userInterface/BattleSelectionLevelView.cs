/*
 * Exposes the ScrollerContent on the same GameObject for the mediator; Scroller is null until
 * OnEnable runs.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionLevelView : View
    {
        #region Public Members

        internal ScrollerContent Scroller;

        #endregion

        #region View

        public void OnEnable()
        {
            Scroller = GetComponent<ScrollerContent>();
        }

        #endregion
    }
}
