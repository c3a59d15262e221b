/*
 * Drives a building's selection feedback: StartSelection(true) punches each punchable transform's
 * scale and starts an endless brightness loop, and StartSelection(false) kills the loop, resets
 * punched scales and restores full brightness. Subclasses decide how a brightness value,
 * visibility, sprites and hidden animations are applied.
 */
using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public abstract class BuildingView : View, IBuildingView
    {
        #region Variables
        /// <summary>
        /// The running fade loop, or null; StopSelection resets scales only when it is set.
        /// </summary>
        DG.Tweening.Sequence _sequence;
        [SerializeField]
        public Transform[] _hidableObjects;       // Objects that need to hide in other entities. Transforms directly accessed from prefab.
        #endregion // variables

        #region Fades in out
        /// <summary>
        /// The fade goes from 1.0 down to 0.6 over 0.7 s and back over 0.7 s, so one cycle lasts
        /// 1.4 s.
        /// </summary>
        private float _minAmount = .6f;
        private float _maxAmount = 1.0f;
        private float _fadeInDuration = 0.7f;
        private float _fadeOutDuration = 0.7f;
        /// <summary>
        /// Gets each tweened value between 0.6 and 1.0 during the loop, and 1.0 when selection
        /// stops.
        /// </summary>
        public abstract void UpdateEntityRGB(float value);
        public abstract void SetVisibility(bool isVisible);
        public abstract void ReplaceBuildingSprites(Sprite spriteOpaqueSprite);
        public abstract void HideAnimations();
        #endregion
        #region Punching
        [Header("Transforms(Building/Animations etc) animated on selection.")]
        [SerializeField]
        protected List<Transform> _punchableObjects = new List<Transform>();

        /// <summary>
        /// The punch adds 5% on x and y and nothing on z.
        /// </summary>
        private Vector3 punchAmount = new Vector3(.05f, .05f, 0);
        #endregion
        #region Fade In and Out, change brightness/contrast gradually
        public void FadeInAndOut()
        {
            if (_sequence != null)
            {
                // Killing first keeps repeated calls from stacking loops.
                _sequence.Kill();
            }
            _sequence = DG.Tweening.DOTween.Sequence();
            _sequence.Append(DG.Tweening.DOVirtual.Float(_maxAmount, _minAmount, _fadeOutDuration, UpdateEntityRGB));
            _sequence.Append(DG.Tweening.DOVirtual.Float(_minAmount, _maxAmount, _fadeInDuration, UpdateEntityRGB));
            // -1 loops forever, so only a Kill ends it.
            _sequence.SetLoops(-1);
        }
        #endregion
        #region Change property functions
        public void StopSelection()
        {
            if(_sequence != null)
            {
                // Passing true completes the sequence before killing it.
                _sequence.Kill(true);

                _sequence = null;

                // Return animated objects to their original size.
                for (int i = 0; i < _punchableObjects.Count; ++i)
                {
                    Transform _punchableTransform = _punchableObjects[i];
                    // Assumes Vector3.one is the rest scale of every punched transform.
                    _punchableTransform.localScale = Vector3.one;
                }
            }

            // Cecking for any instances where mat/rgb values are not returned to their original values.
            UpdateEntityRGB(_maxAmount);
        }

        public void StartSelection(bool state)
        {
            if (state)
            {
                Punch();
                FadeInAndOut();
            }
            else
            {
                StopSelection();
            }
        }
        #endregion

        #region Animations for selection (punching interactable objects and fading in&out building)
        public void Punch()
        {
            for (int i = 0; i < _punchableObjects.Count; i++)
            {
                Transform punchableTransform = _punchableObjects[i];
                if (punchableTransform != null)
                {
                    // The punch lasts 0.3 s with vibrato 0 and elasticity 1; null entries are
                    // skipped.
                    punchableTransform.DOPunchScale(punchAmount, .3f, 0, 1);
                }
            }
        }
        #endregion     // Animations for selection

        #region Hide entity(/stats,timers)
        /// <summary>
        /// Deactivates each non-null hidable object; subclasses may override this.
        /// </summary>
        public virtual void HideHidable()
        {
            for(int i=0; i< _hidableObjects.Length; i++)
            {
                if(_hidableObjects[i] != null)
                {
                    _hidableObjects[i].gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
}
