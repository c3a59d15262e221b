/*
 * Shows the speed-up token popup: a fixed set of serialized panels, of which only the first ones
 * are shown, a top panel for the current target, and the close buttons. Panel button clicks are
 * bound to a token type per panel index and raised again as BuyClicked and SpeedUpClicked. The
 * bound delegates are kept per index, so they can be unsubscribed when panels are rebound and when
 * the view is disabled.
 */
using jalnemex.strategy.speedUpToken;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class SpeedUpTokenInventoryView : SoundView
    {
        [SerializeField]
        public Button CloseButton;
        [SerializeField]
        public Button BackgroundButton;
        [SerializeField]
        public SpeedUpInventoryTopPanel SpeedUpInventoryTopPanel;

        /// <summary>
        /// The scroll area's top offset is set to _scrollPanelYDefault when the top panel is shown
        /// and to _scrollPanelYFull when it is hidden.
        /// </summary>
        [SerializeField]
        private RectTransform _scrollViewRect;
        [SerializeField]
        private float _scrollPanelYDefault;
        [SerializeField]
        private float _scrollPanelYFull;

        [SerializeField]
        private SpeedUpPanel[] _speedUpPanels;

        public event Action<SpeedUpTokenType> BuyClicked;
        public event Action<SpeedUpTokenType> SpeedUpClicked;

        /// <summary>
        /// The delegates now subscribed to each panel, by index, kept so that the exact same
        /// instances can be removed later.
        /// </summary>
        private Action[] _speedUpPanelBuyActions;
        private Action[] _speedUpPanelSpeedUpActions;

        private void Awake()
        {
            // Sized to the serialized panel count; every method that works by index relies on
            // these arrays matching _speedUpPanels.
            _speedUpPanelBuyActions = new Action[_speedUpPanels.Length];
            _speedUpPanelSpeedUpActions = new Action[_speedUpPanels.Length];
        }

        public void SetSpeedUpPanelButtonCallbacks(List<SpeedUpTokenType> tokenTypes)
        {
            for (int i = 0; i < tokenTypes.Count; ++i)
            {
                var type = tokenTypes[i];
                // Token types beyond the panel count get no panel; for example, 6 types and 5
                // panels leave the sixth type unbound.
                if (i >= 0 && i < _speedUpPanels.Length)
                {
                    // Drops the previous delegate first, so repeated rebinding leaves one
                    // subscription per panel.
                    if (_speedUpPanelBuyActions[i] != null)
                        _speedUpPanels[i].BuyClicked -= _speedUpPanelBuyActions[i];

                    // The lambda captures the per-iteration local type, not the loop index, so
                    // each panel reports its own token type.
                    _speedUpPanelBuyActions[i] = () => OnBuyClicked(type);
                    _speedUpPanels[i].BuyClicked += _speedUpPanelBuyActions[i];

                    if (_speedUpPanelSpeedUpActions[i] != null)
                        _speedUpPanels[i].SpeedUpClicked -= _speedUpPanelSpeedUpActions[i];

                    _speedUpPanelSpeedUpActions[i] = () => OnSpeedUpClicked(type);
                    _speedUpPanels[i].SpeedUpClicked += _speedUpPanelSpeedUpActions[i];
                }
            }
        }

        public void SetSpeedUpPanel(int index, string name, float time, string description, string countFormat, int count, int price, bool onlyBuy, string buyTitle)
        {
            // Out-of-range indices, including -1, are ignored.
            if (index >= 0 && index < _speedUpPanels.Length)
            {
                _speedUpPanels[index].SetName(name);
                _speedUpPanels[index].SetTime(time);
                _speedUpPanels[index].SetDescription(description);
                _speedUpPanels[index].SetCount(countFormat, count, onlyBuy, true);
                _speedUpPanels[index].SetPrice(price);
                _speedUpPanels[index].SetBuyButtonTitle(buyTitle);
            }
        }

        protected override void OnDisable()
        {
            // Unsubscribes every panel's delegates but leaves them in the arrays, so
            // SetSpeedUpPanelButtonCallbacks must run again before the buttons respond.
            for (int i = 0; i < _speedUpPanels.Length; ++i)
            {
                if (_speedUpPanelBuyActions[i] != null)
                    _speedUpPanels[i].BuyClicked -= _speedUpPanelBuyActions[i];

                if (_speedUpPanelSpeedUpActions[i] != null)
                    _speedUpPanels[i].SpeedUpClicked -= _speedUpPanelSpeedUpActions[i];
            }

            base.OnDisable();
        }


        /// <summary>
        /// With no subscriber, a click does nothing.
        /// </summary>
        private void OnBuyClicked(SpeedUpTokenType type)
        {
            BuyClicked?.Invoke(type);
        }

        private void OnSpeedUpClicked(SpeedUpTokenType type)
        {
            SpeedUpClicked?.Invoke(type);
        }

        public void SetSpeedUpPanelCount(int count)
        {
            for (int i = 0; i < _speedUpPanels.Length; ++i)
            {
                // For example, 5 panels with a count of 3 show panels 0 to 2 and hide 3 and 4; a
                // count of 0 hides all of them.
                _speedUpPanels[i].gameObject.SetActive(i < count);
            }
        }

        /// <summary>
        /// Shrinks the scroll area from the top to make room for the top panel.
        /// </summary>
        public void ShowTopPanel()
        {
            // Only the y offset of the top edge changes, and x is kept as it was.
            _scrollViewRect.offsetMax = new Vector2(_scrollViewRect.offsetMax.x, _scrollPanelYDefault);
            this.SpeedUpInventoryTopPanel.gameObject.SetActive(true);
        }

        public void HideTopPanel()
        {
            _scrollViewRect.offsetMax = new Vector2(_scrollViewRect.offsetMax.x, _scrollPanelYFull);
            this.SpeedUpInventoryTopPanel.gameObject.SetActive(false);
        }
    }

}
