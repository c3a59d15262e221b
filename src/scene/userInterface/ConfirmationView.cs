/*
 * Confirmation popup view. It offers setters that the mediator uses to fill in the title,
 * description, price and currency icon, and it turns button clicks into two plain events. The
 * close and background buttons both raise CloseButtonClicked, so tapping outside the popup cancels
 * it just as the close button does.
 */
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class ConfirmationView : SoundView
	{
		[SerializeField]
		private Button closeButton;
		[SerializeField]
		private Button backgroundButton;
		[SerializeField]
		private Button confirmButton;

		[SerializeField]
		private TextMeshProUGUI confirmButtonText;
		[SerializeField]
		private TextMeshProUGUI descriptionText;
		[SerializeField]
		private TextMeshProUGUI titleText;

		[SerializeField]
		private Image currencyIcon;

		public event Action CloseButtonClicked;
		public event Action ConfirmButtonClicked;

		/// <summary>
		/// Button listeners are attached on enable and removed on disable, so a disabled popup
		/// raises no events; the base class's enable step runs first.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			closeButton.onClick.AddListener(OnCloseButtonClicked);
			backgroundButton.onClick.AddListener(OnCloseButtonClicked);
			confirmButton.onClick.AddListener(OnConfirmButtonClicked);
			
		}

		void OnDisable()
		{
			closeButton.onClick.RemoveListener(OnCloseButtonClicked);
			backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
			confirmButton.onClick.RemoveListener(OnConfirmButtonClicked);
			
		}

		/// <summary>
		/// Raises the event only when something is subscribed, since invoking a null event would
		/// throw.
		/// </summary>
		private void OnCloseButtonClicked()
		{
			if (CloseButtonClicked != null)
				CloseButtonClicked();
		}

		private void OnConfirmButtonClicked()
		{
			if (ConfirmButtonClicked != null)
				ConfirmButtonClicked();
		}

		internal void SetCurrencyIcon(Sprite currencyIcon)
		{
			this.currencyIcon.sprite = currencyIcon;
		}

		/// <summary>
		/// The price is written as the confirm button's label.
		/// </summary>
		internal void SetPrice(int price)
		{
			confirmButtonText.text = price.ToString();
		}

		internal void SetTitle(string text)
		{
			titleText.text = text;
		}

		internal void SetDescription(string text)
		{
			descriptionText.text = text;
		}
	}
}
