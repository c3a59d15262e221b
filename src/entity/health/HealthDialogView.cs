/*
 * Drives a health bar image. Its fill follows the normalized hitpoints, and its color steps from
 * green to yellow to red. A single DOTween sequence fades the bar and its optional background in
 * or out. Each fade method kills the previous sequence first, so only one tween writes the alpha
 * at a time.
 */
using DG.Tweening;
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity.health
{
    public class HealthDialogView : View
    {
        [SerializeField]
        private Image _dialogBarImage;
        [SerializeField]
        private Image _dialogBarBackgroundImage;
    private Sequence _sequence;

        internal void SetNormalizedHitpoints(float normalizedHitpoints)
        {
            _dialogBarImage.fillAmount = normalizedHitpoints;
        }

        internal void SetHitpointColor(float normalizedHitpoints)
        {
			var color = Color.green;

			// Below 0.25 is red, below 0.5 is yellow, and anything else is green, so 0.3 gives
			// yellow.
			if (normalizedHitpoints < 0.25f) {
				color = Color.red;
			} else if(normalizedHitpoints < 0.5f) {
				color = Color.yellow;
			}

            // Keeps the current alpha so a color change does not undo a fade in progress.
            color.a = _dialogBarImage.color.a;
			_dialogBarImage.color = color;

        }

        public void FadeRemove(float duration, Action removed)
        {
			if(_sequence != null) {
				_sequence.Kill();
			}

            _sequence = DOTween.Sequence();

            _sequence.Append(DOVirtual.Float(1, 0, duration, UpdateAlpha));

			_sequence.OnComplete(() => {
				if(removed != null) {
					removed();
				}

			});
        }

		public void Show(float duration) {
			UpdateAlpha(0);
			if(_sequence != null) {
				_sequence.Kill();
			}

			_sequence = DOTween.Sequence();

			_sequence.Append(DOVirtual.Float(0, 1, duration, UpdateAlpha));
		}

		/// <summary>
		/// Killing without completing skips the removal callback, and then alpha snaps back to
		/// fully visible.
		/// </summary>
		public void StopRemoving() {
			if(_sequence != null) {
				_sequence.Kill();
			}

			//do it back now
			UpdateAlpha(1);
		}

        private void UpdateAlpha(float value)
        {
            var color = _dialogBarImage.color;
            color.a = value;
            _dialogBarImage.color = color;
            if (_dialogBarBackgroundImage != null)
            {
                color = _dialogBarBackgroundImage.color;
                color.a = value;
                _dialogBarBackgroundImage.color = color;
            }
        }
    }

}
