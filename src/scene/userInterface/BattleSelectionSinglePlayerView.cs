/*
 * View for the single-player battle tab: it shows a stars label and a loot panel and turns clicks
 * on the scroll view button into ScrollButtonClick events. The click listener is added on enable
 * and removed on disable. The ScrollRect is looked up on the same GameObject as the button.
 */
using System;
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionSinglePlayerView : View
    {
        
        [SerializeField]
        public Button ScrollViewButton = null;

        [SerializeField]
        private TextMeshProUGUI StarsCount = null;

        [SerializeField]
        private GameObject LootPanel = null;

        [SerializeField]
        private TextMeshProUGUI LootCoin = null;

        [SerializeField]
        private TextMeshProUGUI LootWater = null;

        public event System.Action ScrollButtonClick = null;

        private ScrollRect _scrollView;

        /// <summary>
        /// Records whether SetStarsCount has run, so later enables do not overwrite the real count
        /// with the default.
        /// </summary>
        private bool _starsCountSet = false;

        #region Unity callbacks

        protected override void OnEnable()
        {
            base.OnEnable();

            ScrollViewButton.onClick.AddListener(HandleScrollViewClicked);
            _scrollView = ScrollViewButton.GetComponent<ScrollRect>();
            if (!_starsCountSet)
            {
                // Until SetStarsCount is called, the label reads "10/150".
                SetStarsCount(10, 150);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            ScrollViewButton.onClick.RemoveListener(HandleScrollViewClicked);
        }

        #endregion

        #region Public methods

        public void SetStarsCount (int count, int max) 
        {
            // For example, count 12 and max 150 give "12/150".
            StarsCount.text = string.Format ("{0}/{1}", count, max);
            _starsCountSet = true;
        }

        public void SetAvailableLoot (bool show, int coin, int water)
        {
            if (show) {
                LootCoin.text = coin.ToSpaceString();
                LootWater.text = water.ToSpaceString();
                LootPanel.SetActive (true);

            } else {
                LootPanel.SetActive (false);
            }
        }
        
        #endregion

        #region Utilities & helpers

        private void HandleScrollViewClicked()
        {
            // A click is reported only while the vertical velocity is exactly 0, so releasing a
            // drag or fling that still has momentum does not count as a click.
            if (_scrollView.velocity.y == 0)
            {
                // The event may have no subscriber, and invoking a null delegate would throw.
                if (ScrollButtonClick != null)
                {
                    ScrollButtonClick.Invoke ();
                }
            }
        }


        #endregion
    }
}
