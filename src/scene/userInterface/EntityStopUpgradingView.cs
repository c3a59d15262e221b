/*
 * Dialog view for stopping an upgrade. The close, background and cancel buttons all raise
 * CancelButtonClicked, while accept raises AcceptButtonClicked. Button listeners are added in
 * OnEnable and removed in OnDisable, so re-enabling never stacks duplicate handlers.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
	public class EntityStopUpgradingView : SoundView
    {
		[SerializeField] private Button closeButton;
		[SerializeField] private Button backgroundButton;
		[SerializeField] private Button cancelButton;
        [SerializeField] private Button acceptButton;
        [SerializeField] private TextMeshProUGUI descriptionText;

        public event Action CancelButtonClicked;
        public event Action AcceptButtonClicked;
        
        protected override void OnEnable()
        {
			base.OnEnable();
            cancelButton.onClick.AddListener(OnCancelButtonClicked);
            closeButton.onClick.AddListener(OnCancelButtonClicked);
            backgroundButton.onClick.AddListener(OnCancelButtonClicked);
            acceptButton.onClick.AddListener(OnAcceptButtonClicked);
        }

        private void OnDisable()
        {
            cancelButton.onClick.RemoveListener(OnCancelButtonClicked);
            closeButton.onClick.RemoveListener(OnCancelButtonClicked);
            backgroundButton.onClick.RemoveListener(OnCancelButtonClicked);
            acceptButton.onClick.RemoveListener(OnAcceptButtonClicked);
        }


        private void OnCancelButtonClicked()
        {
            // The null-conditional invoke skips the call when no mediator has subscribed.
            CancelButtonClicked?.Invoke();
        }

        private void OnAcceptButtonClicked()
        {
            AcceptButtonClicked?.Invoke();
        }

        /// <summary>
        /// The localized format receives name as argument 0 and the refund percentage as argument
        /// 1, e.g. 50 or 12.5.
        /// </summary>
        internal void SetDescription(string format, string name, float refundedPart)
        {
            descriptionText.text = string.Format(format, name, refundedPart);
        }
    }
}
