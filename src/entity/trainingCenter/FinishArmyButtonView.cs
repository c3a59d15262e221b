/*
 * Unity view for the finish-army button. It forwards clicks as FinishArmyButtonClicked, raises
 * SecondPassed once a second while enabled, and shows whatever cost and visibility SetCost is
 * given.
 */
using System;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class FinishArmyButtonView : View
	{
		public event Action FinishArmyButtonClicked;
		public event Action SecondPassed;

		[SerializeField]
		protected TextMeshProUGUI _costText;

		[SerializeField]
		private GameObject _freeFinishNowPanel;

		[SerializeField] 
		private Button _finishArmyButton;

		private Coroutine _coroutine;

		protected override void OnEnable()
		{	
			base.OnEnable();

			_finishArmyButton.onClick.AddListener(OnFinishArmyButton);

			// The null check keeps a re-enable from starting a second ticking loop. OnDisable
			// clears the handle so that the next enable starts the loop again.
			if (_coroutine == null)
			{
				_coroutine = StartCoroutine(UpdateEverySecond());
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			InvalidateCoroutine();

			_finishArmyButton.onClick.RemoveListener(OnFinishArmyButton);
		}

		private void InvalidateCoroutine()
		{
			if (_coroutine != null)
			{
				_coroutine = null;
			}

			StopAllCoroutines();
		}

		/// <summary>
		/// Raises SecondPassed immediately on start, then after every one-second wait, until the
		/// coroutines are stopped.
		/// </summary>
		private IEnumerator UpdateEverySecond()
		{
			while (true)
			{
				if (SecondPassed != null)
				{
					SecondPassed();
				}
				yield return new WaitForSeconds(1f);
			}
		}

		internal void SetCost(int cost, bool state, bool freeFinishActive)
		{
			_costText.text = cost.ToString();
			_freeFinishNowPanel.SetActive(freeFinishActive);
			SetFinishButtonActive(state);
		}
		
		internal void SetFinishButtonActive(bool state)
		{
			_finishArmyButton.gameObject.SetActive(state);
		}

		void OnFinishArmyButton()
		{
			if (FinishArmyButtonClicked != null)
			{
				FinishArmyButtonClicked();
			}
		}
	}
}
