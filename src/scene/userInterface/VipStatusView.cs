/*
 * VIP status widget view. SetLevel, SetUnlocked and SetActive write the level text, the button
 * visibility, and the active or inactive colors, label and effects. DisplayPopup shows earned
 * points in a popup for PopupDisplayTime seconds, using a coroutine that counts _timeLeftForPopup
 * down once per second. A single coroutine handle is kept, so repeat calls restart the countdown
 * instead of stacking popups. Enabling hides the popup and disabling stops the countdown.
 */
using System;
using System.Collections;
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class VipStatusView : View
    {
        [SerializeField]
        private Button vipButton;

        [SerializeField]
        private TextMeshProUGUI levelText;

        [SerializeField]
        private TextMeshProUGUI titleText;

        [SerializeField]
        private TextMeshProUGUI statusText;
        
        [SerializeField]
        private Image StatusImageBot;
        [SerializeField]
        private Image StatusImageTop;
        
        [SerializeField]
        private TextMeshProUGUI PointsEarned;
        
        [SerializeField]
        private GameObject VipPopup;
        [SerializeField]
        private int PopupDisplayTime = 5;
        
        [SerializeField]
        private GameObject Effects;

        [SerializeField]
        private Color _activeColor;
        [SerializeField] 
        private Color _inactiveColor;
        
        [SerializeField]
        private Color _activeTextColor;
        [SerializeField]
        private Color _inactiveTextColor;
        
        /// <summary>
        /// Whole seconds the popup has left; DisplayPopup resets it and ShowAwhile decrements it.
        /// </summary>
        private int _timeLeftForPopup;
        /// <summary>
        /// Handle of the running countdown, or null when none runs; it lets OnDisable stop it and
        /// stops DisplayPopup from starting a second one.
        /// </summary>
        private IEnumerator _coroutine;

        public event Action VipButtonClicked;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // Hiding on enable covers a popup left visible when an earlier disable stopped the
            // countdown midway.
            VipPopup.SetActive(false);
            vipButton.onClick.AddListener(this.HandleVipButtonClicked);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
            vipButton.onClick.RemoveListener(this.HandleVipButtonClicked);
        }

        private void HandleVipButtonClicked()
        {
            if (this.VipButtonClicked != null)
            {
                this.VipButtonClicked();
            }
        }
            
        public void SetLevel(int level)
        {
            this.levelText.text = level.ToString();
        }

        public void SetUnlocked(bool state)
        {
            vipButton.TrySetGameObjectActive(state);
        }

        public void SetActive(bool state)
        {
            StatusImageBot.color = state ? _activeColor : _inactiveColor;
            StatusImageTop.color = state ? _activeColor : _inactiveColor;
            titleText.color = state ? _activeTextColor : _inactiveTextColor;
            statusText.color = state ? _activeTextColor : _inactiveTextColor;
            statusText.text = state ? "Active" : "Inactive";
            Effects.SetActive(state);
        }
        
        private IEnumerator ShowAwhile()
        {
            VipPopup.SetActive(true);
            // A PopupDisplayTime of 0 or less skips the wait, so the popup is shown and hidden
            // within the same frame.
            while (_timeLeftForPopup > 0)
            {
                yield return new WaitForSeconds(1);
                _timeLeftForPopup--;
            }
    
            if(_timeLeftForPopup <= 0)
            {
                VipPopup.SetActive(false);
                // Clearing the handle lets the next DisplayPopup start a new countdown.
                if (_coroutine != null)
                {
                    StopCoroutine(_coroutine);
                    _coroutine = null;
                }
            }
        }
        
        public void DisplayPopup(int points)
        {
            PointsEarned.text = points.ToString();
            _timeLeftForPopup = PopupDisplayTime;
            // With a countdown already running, only the text and the time left change. For
            // example, at 2 seconds left a new call resets the time to PopupDisplayTime, 5 by
            // default, and the same popup stays up.
            if (_coroutine == null)
            {
                _coroutine = ShowAwhile();
                StartCoroutine(_coroutine);
            }
        }
    }
}
