/*
 * Setters for the row upgrade button's price, affordability color, currency icon and visibility of
 * its own GameObject.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using strange.extensions.mediation.impl;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class UpgradeRowMenuButtonView : View
	{
		[SerializeField]
		private TextMeshProUGUI _upgradeButtonText;

		[SerializeField]
		private TextMeshProUGUI _actionText;

		[SerializeField]
		private Image _currencyIcon;

		[SerializeField]
		private Color _notEnoughFunds;

		/// <summary>
		/// The color captured on the first SetCanAfford call; it is the color applied whenever the
		/// row is affordable.
		/// </summary>
		private Color _affordableColor;

		private bool _hasAffordableColor;

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		internal void Hide()
		{
			this.transform.gameObject.SetActive(false);

		}

		internal void Show()
		{
			this.transform.gameObject.SetActive(true);
		}

		internal void SetPrice(int price)
		{
			_upgradeButtonText.text = price.ToSpaceString();
		}

		internal void SetCanAfford(bool canAfford)
		{
			// Affordable restores the text color that was in place before the first call.
			if (!_hasAffordableColor)
			{
				_affordableColor = _upgradeButtonText.color;
				_hasAffordableColor = true;
			}

			_upgradeButtonText.color = canAfford ? _affordableColor : _notEnoughFunds;
		}

		internal void SetCurrencyIcon(Sprite sprite)
		{
			_currencyIcon.sprite = sprite;
			// The icon object is activated every time a sprite is set.
			_currencyIcon.gameObject.SetActive(true);
		}

		internal void SetMaxLevelReached(bool areAllMaxLevel)
		{
			// When all are at max level the button is deactivated; otherwise it is activated.
			this.transform.gameObject.SetActive(!areAllMaxLevel);
		}
	}
}
