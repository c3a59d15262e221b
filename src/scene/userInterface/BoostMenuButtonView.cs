/*
 * Shows a boost button's cost and, while a boost runs, a countdown in place of the cost.
 * SetBoostTimeLeft stores the seconds and the formatter, disables the button and starts a
 * coroutine. The coroutine redraws the text and subtracts one second per real second. At zero or
 * below, TimerFinished stops coroutines, re-enables the button, clears the text and shows the cost
 * panel again. Disabling the GameObject stops the countdown without running TimerFinished.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.entity;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;
    using jalnemex.strategy.currency;
    using System;
    
    public class BoostMenuButtonView : View
    {
        [SerializeField]
        private TextMeshProUGUI _timeLeftText;

        [SerializeField] 
        private TextMeshProUGUI _costAmount;
        
        [SerializeField] 
        private Image _currencyIcon;
        
        [SerializeField] 
        private Transform _costPanel;
        
        [SerializeField]
        private Button _boostButton;

        /// <summary>
        /// Seconds left in the countdown; the coroutine lowers it by exactly 1 after each wait, so
        /// fractions carry through. For example, 2.5 is shown as 2.5, 1.5 and 0.5 seconds, then
        /// drops to -0.5 and finishes.
        /// </summary>
        public float boostTimeLeft;
        
        private Coroutine _coroutine;
        private TimeViewExtension _timeViewExtension;

        private void OnDisable()
        {
            InvalidateCoroutine();
        }

        private void InvalidateCoroutine()
        {
            if (_coroutine != null)
            {
                _coroutine = null; 
            }
            // This stops every coroutine on this behaviour, not only the stored countdown, so
            // clearing the field above is bookkeeping only.
            StopAllCoroutines();
        }

        public void UpdateBoostTimeLeftText()
        {
            var timeSpan = TimeSpan.FromSeconds(boostTimeLeft);
            // SetBoostTimeLeft must have run first, since the formatter is stored only there.
            _timeLeftText.text = _timeViewExtension.DisplayTime(timeSpan, 2);
        }

        public void SetBoostTimeLeft(float time, TimeViewExtension timeViewExtension)
        {
            boostTimeLeft = time;
            _timeViewExtension = timeViewExtension;
            UpdateBoostButtonInteractableState(false);
            _coroutine = StartCoroutine(UpdateEverySecond());
        }

        IEnumerator UpdateEverySecond()
        {
            while (boostTimeLeft > 0)
            {
                UpdateBoostTimeLeftText();
                yield return new WaitForSeconds(1.0f);
                boostTimeLeft--;
            }
            if (boostTimeLeft <= 0)
            {
                TimerFinished();
            }
        }

        private void TimerFinished()
        {
            InvalidateCoroutine();
            UpdateBoostButtonInteractableState(true);
            SetEmpty();
            SetCostPanelActive(true);
        }

        public void UpdateBoostButtonInteractableState(bool toggle)
        {
            _boostButton.interactable = toggle;
        }
        
        public void SetEmpty()
        {
            _timeLeftText.text = string.Empty;
        }

        public void SetBoostCost(int cost, Sprite currencyIcon)
        {
            _costAmount.text = cost.ToString();
            _currencyIcon.sprite = currencyIcon;
        }

        public void SetCostPanelActive(bool state)
        {
            _costPanel.gameObject.SetActive(state);
        }
    }
}
