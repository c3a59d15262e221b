/*
 * Setters for the single upgrade button's price, currency icon and label, plus visibility of its
 * own GameObject.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using strange.extensions.mediation.impl;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class UpgradeMenuButtonView : View
	{
		[SerializeField]
		private TextMeshProUGUI _upgradeButtonText;

		[SerializeField]
		private TextMeshProUGUI _actionText;

		[SerializeField]
		private Image _currencyIcon;

		[SerializeField]
		private Color _notEnoughFunds;

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		internal void SetUpgradePrice(int entityUpgradePrice)
		{
			_upgradeButtonText.text = entityUpgradePrice.ToSpaceString();
		}

		internal void SetUpgradePriceCanAfford(bool state)
		{
			// Only the unaffordable case changes the color; affordable leaves the current color in
			// place.
			_upgradeButtonText.color = state ? _upgradeButtonText.color : _notEnoughFunds;
		}

		internal void SetLevelMaxReached(bool entityLevelMaxReached)
		{
			// At max level the whole button is deactivated, and below max it is activated.
			this.transform.gameObject.SetActive(!entityLevelMaxReached);
		}

		internal void SetUpgradeCurrencyIcon(Sprite currencyIcon)
		{
			_currencyIcon.sprite = currencyIcon;
			// The icon object is activated every time a sprite is set.
			_currencyIcon.gameObject.SetActive(true);
		}

		public void SetActionText(string text)
		{
			_actionText.text = text;
		}

		internal void Hide()
		{
			this.transform.gameObject.SetActive(false);
		}

		internal void Show()
		{
			this.transform.gameObject.SetActive(true);
		}
	}
}
