/*
 * Shows a star rating by toggling a fixed row of star images: SetStars turns on the first
 * starCount images and turns off the rest.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;
    using TMPro;
    using UnityEngine.UI;

    public class BattleSelectionStarBonusView : View
    {
        [SerializeField]
        private Image[] starImages;

        public BattleSelectionStarBonusView()
        {
        }

        public void SetStars(int starCount)
        {
            for (int i = 0; i < starImages.Length; ++i)
            {
                // With 3 images and starCount 2, images 0 and 1 show and image 2 hides. A count of
                // 0 or less hides all of them, and a count above the length shows all.
                if (i < starCount)
                {
                    starImages[i].gameObject.SetActive(true);
                }
                else
                {
                    starImages[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
