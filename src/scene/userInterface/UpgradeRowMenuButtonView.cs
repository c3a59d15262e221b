namespace jalnemex.strategy.scene.userInterface
{
	using strange.extensions.mediation.impl;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Upgrade button for a wall row, with price, currency icon and max-level hiding.
	/// </summary>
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
			// Affordable keeps the existing color, so the warning color is never reset by this
			// method.
			_upgradeButtonText.color = canAfford ? _upgradeButtonText.color : _notEnoughFunds;
		}

		internal void SetCurrencyIcon(Sprite sprite)
		{
			_currencyIcon.sprite = sprite;
			_currencyIcon.gameObject.SetActive(true);
		}

		internal void SetMaxLevelReached(bool areAllMaxLevel)
		{
			// Hides the whole button when every selected wall is at max level.
			this.transform.gameObject.SetActive(!areAllMaxLevel);
		}
	}
}
