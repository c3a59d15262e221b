/*
 * Drives the clickable popup shown for a collector building. Pressing its button raises Clicked
 * with the stored entity ID. It swaps the background sprite for the uncollectable state, floats
 * and fades an amount label on offload, and fades the background and icon in or out. Each OnEnable
 * starts the popup fully transparent with an empty label. Each DOTween sequence is killed before
 * it is replaced, so a new animation never overlaps the old one.
 */
using System;
using DG.Tweening;
using jalnemex.strategy.sound;
using TMPro;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorDialogView : MonoBehaviour
    {
        public event Action<int> Clicked;

        [SerializeField] private Image Background;

        [SerializeField] private Sprite SpriteWhite;

        [SerializeField] private Sprite SpriteRed;

        [SerializeField] private Button _button;

        [SerializeField] private Image _icon;

        [SerializeField] private TextMeshProUGUI _text;

        [SerializeField] private int _entityID;

        public bool ActionAdded;

        private Vector3 textLocalPosition;

        public bool Selected;

        private Sequence sequence;
        private Sequence toggleStateSequence;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            // The label's resting position is captured once so that every offload animation can
            // start from it again.
            textLocalPosition = _text.transform.localPosition;
        }

        private void OnEnable()
        {
            // The listener is added here and removed in OnDisable, so repeated enables do not
            // stack handlers.
            _button.onClick.AddListener(OnClicked);

            var tColor = Background.color;
            tColor.a = 0;
            Background.color = tColor;

            tColor = _icon.color;
            tColor.a = 0;
            _icon.color = tColor;

            ResetTextVisuals();
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        #endregion

        private void ResetTextVisuals()
        {
            _text.text = string.Empty;
            _text.transform.localPosition = textLocalPosition;
            var tColor = _text.color;
            tColor.a = 1;
            _text.color = tColor;
        }

        private void OnClicked()
        {
            if (Clicked != null)
            {
                Clicked(_entityID);
            }
        }

        #region EXTERNAL API

        internal void SetEntityID(int entityID)
        {
            _entityID = entityID;
        }

        internal void SetIcon(Sprite icon)
        {
            _icon.sprite = icon;
        }

        internal void SetUncollectable(bool isUncollectable)
        {
            Background.sprite = isUncollectable ? SpriteRed : SpriteWhite;
        }

        internal void OffloadCollector(int amount)
        {
            ResetTextVisuals();
            _text.text = amount.ToSpaceString();
            if (sequence != null)
            {
                sequence.Kill();
            }

            sequence = DOTween.Sequence();
            // The label rises 250 units over 3 seconds; starting at 0.5 seconds it fades to
            // transparent over 5 seconds, so the whole sequence lasts 5.5 seconds.
            sequence.Insert(0, _text.transform.DOLocalMoveY(textLocalPosition.y + 250, 3f));
            sequence.Insert(0.5f, _text.DOFade(0, 5f));
        }

        internal void ToggleActive(bool active, Action<int, bool> callback)
        {
            if (toggleStateSequence != null)
            {
                toggleStateSequence.Kill();
            }

            var endValue = active ? 1 : 0;
            var duration = 0.5f;
            toggleStateSequence = DOTween.Sequence();
            toggleStateSequence.Append(Background.DOFade(endValue, duration));
            toggleStateSequence.Insert(0, _icon.DOFade(endValue, duration));
            // Raycast targets and the button are switched only when the fade completes. A popup
            // fading out keeps catching clicks until it is hidden, and one fading in becomes
            // clickable only once fully shown.
            toggleStateSequence.OnComplete(() =>
            {
                Background.raycastTarget = active;
                _icon.raycastTarget = active;
                _button.gameObject.SetActive(active);
            });

            // The callback receives true when the popup is being shown or is Selected; for
            // example, hiding a selected popup still reports true.
            toggleStateSequence.AppendCallback(() =>
            {
                if (callback != null)
                {
                    callback(_entityID, active || Selected);
                }
            });
        }

        #endregion
    }
}
