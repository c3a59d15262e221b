/*
 * Shows a research dialog's progress by setting the time label's text and the progress image's
 * fill amount together.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity.laboratory {
	public class ResearchDialogView : strange.extensions.mediation.impl.View {
		[SerializeField]
		private Image _dialogProgressImage;

		[SerializeField]
		private TextMeshProUGUI _timeText;

		public void UpdateProgress(string text, float fill) {
			_timeText.text = text;
			_dialogProgressImage.fillAmount = fill;
		}
	}

}
