/*
 * Surrender dialog view that turns button clicks into two plain events. The close, cancel and
 * background buttons all raise CloseButtonClicked, and the okay button raises
 * ConfirmButtonClicked. Button listeners are added on enable and removed on disable, so clicks
 * raise nothing while the object is disabled. SetTitle and SetDescription write straight into the
 * header and description text fields.
 */
using System;
using jalnemex.strategy.services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class SurrenderView : SoundView
    {
        public event Action CloseButtonClicked;
        public event Action ConfirmButtonClicked;

        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _cancelButton;
        [SerializeField] private Button _backgroundButton;
        [SerializeField] private Button _okayButton;

        [SerializeField] private TextMeshProUGUI _headerText;
        [SerializeField] private TextMeshProUGUI _descriptionText;

        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            _cancelButton.onClick.AddListener(OnCloseButtonClicked);
            _okayButton.onClick.AddListener(OnConfirmButtonClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            _cancelButton.onClick.RemoveListener(OnCloseButtonClicked);
            _okayButton.onClick.RemoveListener(OnConfirmButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            // The null-conditional invoke makes a click with no subscribers do nothing.
            CloseButtonClicked?.Invoke();
        }

        public void SetTitle(string text)
        {
            _headerText.text = text;
        }

        public void SetDescription(string text)
        {
            _descriptionText.text = text;
        }

        private void OnConfirmButtonClicked()
        {
            ConfirmButtonClicked?.Invoke();
        }
    }
}
