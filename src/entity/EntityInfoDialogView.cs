/*
 * Shows an entity's name and level, and fades both texts in or out together with one DOTween
 * sequence. When a fade finishes, it reports the stored entity ID and the requested state to a
 * caller-supplied callback. The Set methods fill in the texts and the ID; ToggleActive drives the
 * fade. Enabling the view zeroes both alphas, so the dialog starts invisible until it is faded in.
 */
using System;
using DG.Tweening;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity
{
    public class EntityInfoDialogView : View
    {
        [SerializeField] private TextMeshProUGUI _entityNameText;
        [SerializeField] private TextMeshProUGUI _levelText;
        
        private Color _tmpColor = new Color(1f, 1f, 1f, 1f);

        private float _maxAlpha = 1f;
        private float _minAlpha = 0f;
        private float _alpha = 1f;
        private float _fadeInDuration = 0.7f;
        private float _fadeOutDuration = 0.3f;
     
        private Sequence toggleStateSequence;

        private int _entityID;

        protected override void OnEnable()
        {
            base.OnEnable();
            ResetAlpha();
        }

        internal void SetEntityID(int entityID)
        {
            _entityID = entityID;
        }

        internal void SetEntityName(string entityName)
        {
            _entityNameText.text = entityName;
        }

        internal void SetLevel(string levelText, int level)
        {
            _levelText.text = $"{levelText} {level}";
        }

        internal void SetLevelTextVisibility(bool state)
        {
            _levelText.gameObject.SetActive(state);
        }

        internal void ToggleActive(bool active, Action<int, bool> callback)
        {
            if (toggleStateSequence != null)
            {
                // Kills any running fade first so two tweens never fight over the same texts. Kill
                // does not complete the old sequence by default, so its callback does not fire.
                toggleStateSequence.Kill();
            }

            int toAlpha = active ? 1 : 0;
            float fadeDuration = active ? _fadeInDuration : _fadeOutDuration;

            if (active)
            {
                // A fade-in always starts from alpha 0 and runs the full 0.7 s, even if an earlier
                // fade-out was cut off halfway.
                ResetAlpha();
            }

            toggleStateSequence = DOTween.Sequence();
            // Insert at time 0 runs the level fade in parallel with the name fade instead of after
            // it. Both last 0.7 s when fading in and 0.3 s when fading out.
            toggleStateSequence.Append(_entityNameText.DOFade(toAlpha, fadeDuration))
                .Insert(0, _levelText.DOFade(toAlpha, fadeDuration))
                .OnComplete(() =>
                {
                    if (callback != null)
                    {
                        // Reads _entityID when the fade ends, so it reports the last ID set, even
                        // if that was set during the fade.
                        callback(_entityID, active);
                    }
                });
        }

        private void ResetAlpha()
        {
            // The name text's colour, with alpha 0, is written to both texts, so the level text
            // takes the name text's RGB as well.
            _tmpColor = _entityNameText.color;
            _tmpColor.a = _minAlpha;
            _entityNameText.color = _tmpColor;
            _levelText.color = _tmpColor;
        }
    }
}
