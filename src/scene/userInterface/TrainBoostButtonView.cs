/*
 * Counts boost time down on screen once per second in a coroutine, with the boost button
 * non-interactive while the count runs. When the count reaches zero, the button becomes
 * interactive again, the time text is cleared and the cost panel returns. Disabling the object
 * stops the countdown, and enabling it resumes the count from the stored value if SetBoostTimeLeft
 * has run and time remains.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Coroutine = UnityEngine.Coroutine;

namespace jalnemex.strategy.scene.userInterface
{
	public class TrainBoostButtonView : strange.extensions.mediation.impl.View
	{
		[SerializeField] 
		private Button _boostButton;

		[SerializeField]
		private TextMeshProUGUI _timeLeftText;

		[SerializeField]
		private TextMeshProUGUI _costAmount;

		[SerializeField]
		private Image _currencyIcon;

		[SerializeField]
		private Transform _costPanel;
		
		/// <summary>
		/// Seconds remaining, reduced by exactly 1 on each tick, so a value of 2.5 displays as 2.5,
		/// 1.5 and 0.5 before reaching -0.5 and ending.
		/// </summary>
		public float boostTimeLeft;

		private Coroutine _coroutine;
		private TimeViewExtension _timeViewExtension;
		
		public event Action BoostButtonClicked;

		protected override void OnEnable()
		{
			base.OnEnable();
			
			_boostButton.onClick.AddListener(OnBoostButtonClicked);

			// _coroutine is null after any disable, and the time helper exists only once
			// SetBoostTimeLeft has supplied it.
			if (_coroutine == null && _timeViewExtension != null && boostTimeLeft > 0)
			{
				_coroutine = StartCoroutine(UpdateEverySecond());
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			
			_boostButton.onClick.RemoveListener(OnBoostButtonClicked);
			// Disabling stops the countdown; enabling restarts it while time is left.
			InvalidateCoroutine();
		}

		private void InvalidateCoroutine()
		{
			if (_coroutine != null)
			{
				_coroutine = null;
			}
			
			StopAllCoroutines();
		}
		
		public void UpdateBoostTimeLeftText()
		{
			var timeLeft = TimeSpan.FromSeconds(boostTimeLeft);

			_timeLeftText.text = _timeViewExtension.DisplayTime(timeLeft, 2, false, false);
		}

		public void SetBoostTimeLeft(float time, TimeViewExtension timeViewExtension)
		{
			boostTimeLeft = time;
			_timeViewExtension = timeViewExtension;

			// The button stays non-interactive until TimerFinished runs.
			SetBoostButtonActive(false);

			_coroutine = StartCoroutine(UpdateEverySecond());
		}

		private IEnumerator UpdateEverySecond()
		{
			// The text is written before each one-second wait and the time is reduced after it, so
			// the first value appears immediately.
			while (boostTimeLeft > 0)
			{
				UpdateBoostTimeLeftText();
				yield return new WaitForSeconds(1);
				boostTimeLeft--;
			}

			if (boostTimeLeft <= 0)
			{
				TimerFinished();
			}
		}

		private void TimerFinished()
		{
			// Clears the handle and stops every coroutine on this view, so OnEnable can start a
			// fresh countdown later.
			InvalidateCoroutine();

			SetBoostButtonActive(true);

			SetEmpty();
			SetCostPanelActive(true);
		}

		private void OnBoostButtonClicked()
		{
			if (BoostButtonClicked != null)
			{
				BoostButtonClicked();
			}
		}

		public void SetBoostButtonActive(bool state)
		{
			_boostButton.interactable = state;
		}

		public void SetBoostLocked(bool state)
		{
			_boostButton.gameObject.SetActive(!state);
		}

		public void SetEmpty()
		{
			_timeLeftText.text = string.Empty;
		}

		public void SetCostPanelActive(bool state)
		{
			_costPanel.gameObject.SetActive(state);
		}

		public void SetBoostCost(int cost, Sprite currencyIcon)
		{
			_costAmount.text = cost.ToString();
			_currencyIcon.sprite = currencyIcon;
		}
	}
}
