/*
 * Switches the button between a price layout and a cancel layout by toggling the same three
 * objects in opposite ways.
 */
using jalnemex.strategy.entity.obstacle;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class RemoveObstacleMenuButtonView : View
	{
		[SerializeField]
		private TextMeshProUGUI PriceText;

		[SerializeField]
		private TextMeshProUGUI ActionText;

		[SerializeField]
		private Image CurrencyIcon;

		[SerializeField]
		private Image CancelIcon;

		/// <summary>
		/// Price text color used when the player cannot afford the removal.
		/// </summary>
		private Color redColor = ColorExtensions.ParseToColor("1,0.49,0.42,1");

		public void ShowPrice(string removeText, int price, Sprite currencyIcon, bool state)
		{
			PriceText.text = price.ToString();
			PriceText.color = state ? Color.white : redColor;
			ActionText.text = removeText;
			CurrencyIcon.sprite = currencyIcon;
			PriceText.gameObject.SetActive(true);
			CurrencyIcon.gameObject.SetActive(true);
			CancelIcon.gameObject.SetActive(false);
		}

		/// <summary>
		/// Leaves the price text, color and sprite as they were, so ShowPrice must set them all
		/// again.
		/// </summary>
		public void ShowCancel(string cancelText)
		{
			ActionText.text = cancelText;
			PriceText.gameObject.SetActive(false);
			CurrencyIcon.gameObject.SetActive(false);
			CancelIcon.gameObject.SetActive(true);
		}
	}
}
