/*
 * Forwards clicks on its two inspector-assigned buttons as parameterless events. It attaches the
 * Unity listeners in OnEnable and detaches them in OnDisable, so an inactive panel raises nothing.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// Debug panel with a remove and a downgrade button for the selected entity, raised as plain
    /// events for the mediator.
    /// </summary>
    public class EntityDebugPanelView : View
    {
        public event Action RemoveButtonClicked;
        public event Action DowngradeButtonClicked;

        [SerializeField] private Button _removeButton;
        [SerializeField] private Button _downgradeButton;

        /// <summary>
        /// The same method-group handlers are removed in OnDisable; if the two sides drifted apart,
        /// a re-enable would leave an extra listener and one click would fire an event twice.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _removeButton.onClick.AddListener(OnRemoveButtonClicked);
            _downgradeButton.onClick.AddListener(OnDowngradeButtonClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _removeButton.onClick.RemoveListener(OnRemoveButtonClicked);
            _downgradeButton.onClick.RemoveListener(OnDowngradeButtonClicked);
        }

        private void OnRemoveButtonClicked()
        {
            RemoveButtonClicked?.Invoke();
        }

        private void OnDowngradeButtonClicked()
        {
            DowngradeButtonClicked?.Invoke();
        }
    }
}
