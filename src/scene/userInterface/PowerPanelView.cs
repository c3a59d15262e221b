/*
 * Shows the power total and a popup for each queued gain in PowerDataToDisplay. ShowAwhile shows
 * the front item's title and "+amount" for 2.5 seconds. ClearShowedPowerPopupData then removes
 * that item and tweens the total up by its amount, and the next item follows after 0.5 seconds.
 * _power is the number on screen and _maxPower the target the tween climbs to.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using jalnemex.core.ui;
using jalnemex.strategy.power;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class PowerPanelView : View
	{
		[SerializeField] private TextMeshProUGUI powerAmount;
		[SerializeField] private TextMeshProUGUI title;
		[SerializeField] private TextMeshProUGUI additionalPower;
		[SerializeField] private GameObject popupObject;
		[SerializeField] private Animator powerAnimation;
		[SerializeField] private Image[] wings;
		[SerializeField] private GameObject[] _effects;
		[SerializeField] private Color _resetColor;

		public List<PowerData> PowerDataToDisplay;

		private int         _power;
		private int         _maxPower;
		private IEnumerator _coroutine;
		private Sequence    _sequence;
		private Sequence    _numberSequence;
		public PowerService PowerService;
		private bool _cleared;
		
		protected override void OnEnable()
		{
			base.OnEnable();
			HidePowerPopup();
		}

		protected override void OnDisable()
		{
			if (_coroutine != null)
			{
				StopCoroutine(_coroutine);
				_coroutine = null;
			}

			// If nothing has been cleared since the current run started, the front item's gain is
			// applied and removed here.
			if (PowerDataToDisplay != null && !_cleared)
			{
				ClearShowedPowerPopupData();
			}

			for (int i = 0; i < wings.Length; i++)
			{
				wings[i].color = _resetColor;
			}

			for (int i = 0; i < _effects.Length; i++)
			{
				_effects[i].TrySetActive(false);
			}
			
			base.OnDisable();
		}

		public void SetPowerAmount(int power)
		{
			_power = power;
			_maxPower = power;
			powerAmount.text = power.ToSpaceString();
		}

		public void HidePowerPopup()
		{
			popupObject.SetActive(false);
		}

		public void IncreasePowerAmount(int power)
		{
			// Killing without completing starts the next tween from the number now on screen. With
			// 120 shown and a target of 150, a further +30 tweens from 120 to 180 over one second.
			_maxPower += power;
			if (_sequence != null)
			{
				_sequence.Kill(false);
			}

			_sequence = DOTween.Sequence();
			_sequence.Append(DOVirtual.Float(_power, _maxPower, 1f, onVirtualUpdate));
		}

		private IEnumerator ShowAwhile()
		{
			if (PowerDataToDisplay != null && PowerService.CanAnimate)
			{
				while (PowerDataToDisplay.Count > 0)
				{
					SetFirstDataFromList();
					powerAnimation.SetTrigger("animate");
					yield return new WaitForSeconds(2.5f);
					ClearShowedPowerPopupData();
					yield return new WaitForSeconds(0.5f);
				}
			}
			// Clearing the handle lets DisplayPopup start a new run on the next poll. With no
			// list, or when the service cannot animate, a run ends at once and is retried then.
			if (_coroutine != null)
			{
				StopCoroutine(_coroutine);
				_coroutine = null;
			}
		}

		public void DisplayPopup()
		{
			if (_coroutine == null)
			{
				_cleared = false;
				_coroutine = ShowAwhile();
				StartCoroutine(_coroutine);
			}
		}

		private void SetFirstDataFromList()
		{
			title.text = PowerDataToDisplay[0].Title;
			additionalPower.text = string.Format("+{0}", PowerDataToDisplay[0].Power.ToSpaceString());
		}

		private void ClearShowedPowerPopupData()
		{
			if (PowerDataToDisplay != null && PowerDataToDisplay.Count > 0)
			{
				IncreasePowerAmount(PowerDataToDisplay[0].Power);
				PowerDataToDisplay.RemoveAt(0);
				_cleared = true;
			}
		}

		private void onVirtualUpdate(float value)
		{
			// The cast truncates, so 149.7 shows as 149.
			_power = (int) value;
			powerAmount.text = _power.ToSpaceString();
			AnimateNumbers();
		}

		private void AnimateNumbers()
		{
			// onVirtualUpdate runs on every tween frame. The null check allows one punch at a
			// time, and OnKill frees the slot once that punch ends.
			if (_numberSequence == null)
			{
				_numberSequence = DOTween.Sequence();
				_numberSequence.Append(powerAmount.transform.DOPunchScale(Vector3.one * 0.5f,
						1f, 10, 1f))
					.OnKill(() =>
					{
						_numberSequence = null;
					});
			}
		}
	}
}
