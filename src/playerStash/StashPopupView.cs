/*
 * Shows a popup that fades in, stays up, fades out and then hides itself, all driven by one
 * DOTween sequence. Each call to ShowPopupForAWhile kills the running sequence and starts a new
 * one. The popup fades in only if it is fully faded out; otherwise the alpha jumps straight to
 * full. Separately, the gold and water effect objects are switched on or off by currency type.
 */
using DG.Tweening;
using jalnemex.core.extensions;
using jalnemex.core.ui;
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.playerStash
{
	public class StashPopupView : View
	{
		[SerializeField] private GameObject _popupObject;
		[SerializeField] private CanvasGroup _canvasGroup;
		[SerializeField] private GameObject _fxGoldAdd;
		[SerializeField] private GameObject _fxWaterAdd;
		[SerializeField] private float _popupDisplayTime;
		[SerializeField] private float _fadeInDuration;
		[SerializeField] private float _fadeOutDuration;
		/// <summary>
		/// Nothing in this class assigns _minAlpha, so it holds 0f, the alpha that the fade-out
		/// ends at.
		/// </summary>
		private float _minAlpha;
		
		private Color _tmpColor = new Color(1, 1, 1, 1);
		private float _maxAlpha = 1f;
		/// <summary>
		/// Records the last alpha written. It starts at 1, so the first show after loading skips
		/// the fade-in and sets full alpha at once.
		/// </summary>
		private float _currentAlpha = 1f;
		
		private Sequence _sequence;

		protected override void OnEnable()
		{
			base.OnEnable();
			_popupObject.SetActive(false);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Kill without completing does not run OnComplete, so the popup may be left active.
			// OnEnable hides it again.
			if (_sequence != null)
			{
				_sequence.Kill();
			}
		}

		public void ShowPopupForAWhile()
		{
			if (_sequence != null)
			{
				_sequence.Kill();
			}
            
			_popupObject.SetActive(true);
			_sequence = DOTween.Sequence();
            
			// This exact float match holds only after a previous fade-out has reached _minAlpha.
			// If a show arrives mid-fade, say at alpha 0.4, the alpha jumps to 1, then the hold
			// and the fade-out run again.
			if (_currentAlpha == _minAlpha)
			{
				_sequence.Append(DOVirtual.Float(_minAlpha, _maxAlpha, _fadeInDuration, UpdateBorderAlpha));
			}
			else
			{
				UpdateBorderAlpha(_maxAlpha);
			}
			_sequence.AppendInterval(_popupDisplayTime);
			_sequence.Append(DOVirtual.Float(_maxAlpha, _minAlpha, _fadeOutDuration, UpdateBorderAlpha));
			_sequence.OnComplete(() =>
			{
				_popupObject.SetActive(false);
			});
		}

		private void UpdateBorderAlpha(float value)
		{
			_currentAlpha = value;
			_canvasGroup.alpha = value;
		}

		/// <summary>
		/// Currency types other than Gold and Water are ignored.
		/// </summary>
		public void SetStashAnimationState(CurrencyType type, bool state)
		{
			switch (type)
			{
				case CurrencyType.Gold:
					
					_fxGoldAdd.TrySetActive(state);
					break;
				case CurrencyType.Water:
					
					_fxWaterAdd.TrySetActive(state);
					break;
			}
		}
	}
}
