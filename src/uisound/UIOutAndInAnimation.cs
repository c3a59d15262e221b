/*
 * Plays a DOTween scale pop on its transform when enabled and, on request, before closing. Each
 * run kills the previous sequence first, so only one animation drives the scale at a time. The
 * close path calls the caller's callback from a timed callback inserted into the sequence.
 */
using System;
using DG.Tweening;
using jalnemex.strategy.sound;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;

namespace jalnemex.strategy.uisound
{
    public class UIOutAndInAnimation : MonoBehaviour
    {
        /// <summary>
        /// Kept so that a new run can kill the running sequence before replacing it.
        /// </summary>
        private Sequence _sequence;

        [SerializeField] public bool CloseAnimation;
        [SerializeField] private float _speed = 0.3f;
        [SerializeField] private float _scaleFactorStart = 0.8f;
        [SerializeField] private float _scaleFactorLarge = 1.2f;
        [SerializeField] private float _scaleFactorEnd = 1f;
        private float _scaleFactorRegular = 1f;
        [SerializeField] private float _delay = 0.3f;

        [SerializeField] public bool OpenAnimation = true;

        private void OnEnable()
        {
            if(OpenAnimation == false)
            {
                return;
            }

            transform.localScale = Vector3.one * _scaleFactorStart;

            if (_sequence != null)
            {
                _sequence.Kill();
            }

            _sequence = DOTween.Sequence();

            _sequence.SetEase(Ease.OutBack);
            // With the defaults the open run waits 0.3 s, grows from 0.8 to 1.2 over 0.3 s, then
            // settles at 1 over another 0.3 s, about 0.9 s in all.
            _sequence.AppendInterval(_delay);
            // X and y grow to the large factor but z goes to the regular factor, before all three
            // settle at the end factor.
            _sequence.Append(transform.DOScale(new Vector3(_scaleFactorLarge, _scaleFactorLarge, _scaleFactorRegular), _speed));
            _sequence.Append(transform.DOScale(new Vector3(_scaleFactorEnd, _scaleFactorEnd, _scaleFactorEnd), _speed));
        }

        public void ClosePopup(Action callback)
        {
            // With CloseAnimation off it returns without invoking the callback, so the caller gets
            // no notice.
            if(CloseAnimation == false)
            {
                return;
            }

            // Closing starts from the regular scale of 1 rather than the small start scale the
            // open run uses.
            transform.localScale = (Vector3.one * _scaleFactorRegular);

            if (_sequence != null)
            {
                _sequence.Kill();
            }

            _sequence = DOTween.Sequence();

            _sequence.SetEase(Ease.OutBack);
            _sequence.AppendInterval(_delay);
            _sequence.Append(transform.DOScale(new Vector3(_scaleFactorLarge, _scaleFactorLarge, _scaleFactorRegular), _speed));
            _sequence.Append(transform.DOScale(new Vector3(_scaleFactorEnd, _scaleFactorEnd, _scaleFactorEnd), _speed));
            // Fires 0.85 s into the sequence whatever _delay or _speed are; with the defaults that
            // is just before the 0.9 s end, and a null callback is skipped.
            _sequence.InsertCallback(0.85f, () =>
            {
                if(callback != null)
                {
                    callback();
                }
            });
        }

        private void OnDisable()
        {

        }
    }
}
