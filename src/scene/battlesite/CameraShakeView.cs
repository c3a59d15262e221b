/*
 * Plays a DOTween position shake on a serialized target transform, using the duration, strength,
 * vibratio, randomness and ease values set in the inspector.
 */
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class CameraShakeView : View
    {
        [SerializeField]
        private Transform targetTransform;

        private Sequence sequence;

        [SerializeField]
        private float duration = 5f;

        [SerializeField]
        private float strength = 1f;

        [SerializeField]
        private int vibratio = 10;

        [SerializeField]
        private float randomness = 60f;

        [SerializeField]
        private Ease ease = Ease.InOutElastic;

        public void Shake()
        {
            // A request made while a shake is still playing is ignored; a finished shake is killed
            // before a new sequence replaces it.
            if (sequence != null)
            {
                if (sequence.IsPlaying())
                {
                    return;
                }

                Kill();
            }

            sequence = DOTween.Sequence();
            sequence
                .Append(
                    targetTransform
                        .DOShakePosition(duration, strength, vibratio, randomness)
                )
                .SetEase(ease);
        }

        public void Kill()
        {
            if (sequence != null)
            {
                // Passing false kills the sequence without jumping to its end, so the transform
                // stays wherever the shake had moved it.
                sequence.Kill(false);
            }
        }
    }
}
