/*
 * Passive setters that the mediator calls for the price, the label and the visibility of the
 * separate button object.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class FinishNowMenuButtonView : View
	{
		[SerializeField]
		private TextMeshProUGUI PriceText;

		[SerializeField]
		private TextMeshProUGUI ActionText;

		[SerializeField]
		private GameObject Button;

		public void SetPrice(int price)
		{
			PriceText.text = price.ToString();
		}

		public void SetActionText(string text)
		{
			ActionText.text = text;
		}

		public void SetButtonVisible(bool state)
		{
			// Toggles the referenced Button object, not this view's own GameObject.
			Button.SetActive(state);
		}
	}
}
