/*
 * View for the builders-busy popup: it turns clicks on the close, background and free-builder
 * buttons into CloseButtonClicked and FreeBuilderButtonClicked events. It also shows the
 * free-builder price, its currency icon and a description. Button listeners are added in OnEnable
 * and removed in OnDisable, so each enable period holds one listener per button. The
 * get-more-builders button is public and the mediator listens to it directly.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class BuildersBusyView : SoundView
    {
        #region property fields

        [SerializeField]
        private Button closeButton = null;

        [SerializeField]
        private Button backgroundButton = null;

        [SerializeField]
        private Button freeBuilderButton = null;

        /// <summary>
        /// Public, unlike the other buttons, so the mediator can attach its own listener.
        /// </summary>
        [SerializeField]
        public Button GetMoreBuilders = null;

        [SerializeField]
        private TextMeshProUGUI freeBuilderButtonText = null;

        [SerializeField]
        private TextMeshProUGUI descriptionText = null;
       

        [SerializeField]
        private Image CurrencyIcon = null;
        #endregion

        #region events

        public event System.Action CloseButtonClicked = null;

        public event System.Action FreeBuilderButtonClicked = null;

        #endregion

        #region unity callbacks

        protected override void OnEnable()
        {
            base.OnEnable();

            closeButton.onClick.AddListener(OnCloseButtonClicked);
            // The background button raises the same close event as the close button.
            backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            freeBuilderButton.onClick.AddListener (OnFreeBuilderButtonClicked);
        }

        private void OnDisable()
        {
            closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            freeBuilderButton.onClick.RemoveListener (OnFreeBuilderButtonClicked);
        }

        #endregion

        #region callback

        private void OnCloseButtonClicked()
        {
            // Events may have no subscriber, and invoking a null delegate would throw.
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked.Invoke();
            }
        }

        private void OnFreeBuilderButtonClicked()
        {
            if (FreeBuilderButtonClicked != null)
            {
                FreeBuilderButtonClicked.Invoke();
            }
        }

        #endregion

        internal void SetFreeBuilderCurrency(Sprite currencyIcon)
        {
            this.CurrencyIcon.sprite = currencyIcon;
        }

        internal void SetFreeBuilderPrice(int freeBuilderPrice)
        {
            // Uses plain ToString, with no digit grouping.
            this.freeBuilderButtonText.text = freeBuilderPrice.ToString();
        }

        internal void SetDescription(string text)
        {
            this.descriptionText.text = text;
        }
    }
}
