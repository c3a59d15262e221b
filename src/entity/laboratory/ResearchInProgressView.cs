/*
 * Shows the research currently in progress: title, image, remaining-time text, progress bar and
 * finish-now price. Button clicks are re-raised as FinishNowButtonClicked and
 * SpeedUpButtonClicked. Listeners are attached in OnEnable and removed in OnDisable, after the
 * base View handling runs. UpdateView refreshes the per-tick values in one call.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using System;

namespace jalnemex.strategy.entity.laboratory
{
	public class ResearchInProgressView : View
	{
		[Header("SpeedUp")]
		[SerializeField]
		Button _speedUpButton;

		[Header("FinishNowButton")]
		[SerializeField]
		Button _finishNowButton;
	    
        [SerializeField]
		GameObject _freeFinishPanel;

		[SerializeField]
		TextMeshProUGUI _finishNowPrice;

		[Header("Timer")]
		[SerializeField]
		TextMeshProUGUI _timerLeftText;

		[SerializeField]
		TextMeshProUGUI _titleText;

		[SerializeField]
		Image _researchImage;

		[SerializeField]
		Image _progressBar;

		public event Action FinishNowButtonClicked;
		public event Action SpeedUpButtonClicked;

		protected override void OnEnable ()
		{
			base.OnEnable ();

			_speedUpButton.onClick.AddListener (OnSpeedUpButtonClicked);
			_finishNowButton.onClick.AddListener (OnFinishNowButtonClicked);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();

			_speedUpButton.onClick.RemoveListener (OnSpeedUpButtonClicked);
			_finishNowButton.onClick.RemoveListener (OnFinishNowButtonClicked);
		}

		/// <summary>
		/// The fill is the elapsed fraction: totalTime 100 and timeLeft 25 give 0.75. A totalTime
		/// of 0 divides a float by zero, which gives NaN or infinity rather than throwing.
		/// </summary>
		public void UpdateView(int price, float totalTime, float timeLeft, string timeString, bool freeFinish)
		{
			UpdateFinishNowPrice (price);
			UpdateResearchTimeLeftText (timeString);
            SetFillAmount((totalTime - timeLeft) / totalTime);
            SetFreeFinish(freeFinish);
		}

		void OnFinishNowButtonClicked ()
		{
			if( FinishNowButtonClicked != null )
				FinishNowButtonClicked();
		}

		void UpdateResearchTimeLeftText (string timeText)
		{
			_timerLeftText.text = timeText;
		}

        public void SetTitleText(string titleText)
        {
			_titleText.text = titleText;
        }

        public void SetResearchImage(string iconPath)
        {
			// Resources.Load returns null when no sprite exists at the path, which leaves the
			// image without a sprite.
			_researchImage.sprite = Resources.Load<Sprite>(iconPath);
		}

		void UpdateFinishNowPrice (int price)
        {
			_finishNowPrice.text = price.ToString();
		}

		/// <summary>
		/// When finishing is free, the speed-up button is hidden and the free-finish panel is shown
		/// in its place; otherwise the reverse applies.
		/// </summary>
		void SetFreeFinish(bool state)
		{
			_speedUpButton.gameObject.SetActive(!state);

			_freeFinishPanel.SetActive(state);
		}

		void SetFillAmount (float fillAmount)
        {
			_progressBar.fillAmount = fillAmount; 
        }

		void OnSpeedUpButtonClicked ()
        {
			if( SpeedUpButtonClicked != null )
				SpeedUpButtonClicked();
        }
    }
}
