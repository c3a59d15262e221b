/*
 * Shows a star count by activating the first starCount star images and deactivating the rest; a
 * count above the array length shows every star, and zero or less shows none.
 */
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleWinBonusView : View
    {
        #region property fields

        [SerializeField]
        private Image[] starImages = null;

        #endregion

        #region Public methods

        public void SetStars (int starCount)
        {
            for (int i = 0; i < starImages.Length; i++) {
                // For example, 3 images and starCount 2 turn on images 0 and 1 and turn off image
                // 2.
                if (i < starCount) {
                    starImages [i].gameObject.SetActive (true);   
                } else {
                    starImages [i].gameObject.SetActive (false);   
                }
            }
        }

        #endregion
    }
}
