using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.localization
{
	/// <summary>
	/// A text of a screen whose words are the localized value of its term.
	/// </summary>
	public class LocalizationView : View
	{
		[SerializeField]
		private LocalizationTermType term;

		[SerializeField]
		private TextMeshProUGUI text;

		public LocalizationTermType Term
		{
			get { return term; }
		}

		public void SetText(string value)
		{
			text.text = value;
		}
	}
}
