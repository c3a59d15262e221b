/*
 * Displays the builder counts as text and turns clicks on the add button into a plain event that
 * the mediator handles. The button listener is added in OnEnable and removed in OnDisable, so the
 * event can only fire while the view is enabled.
 */
using strange.extensions.mediation.impl;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

namespace jalnemex.strategy.scene.userInterface
{
    public class BuilderPanelView : View
    {
        [SerializeField] private TextMeshProUGUI _builderText;
        [SerializeField] private Button _addButton;

        /// <summary>
        /// Raised once per click with no arguments; the handler decides what the click does.
        /// </summary>
        public event Action AddButtonClicked;

        protected override void OnEnable()
        {
            base.OnEnable();
            _addButton.onClick.AddListener(OnAddButtonClick);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _addButton.onClick.RemoveListener(OnAddButtonClick);
        }

        void OnAddButtonClick()
        {
            AddButtonClicked?.Invoke();
        }

        /// <summary>
        /// Writes the counts as "free/total", so two free builders out of five show as "2/5".
        /// </summary>
        internal void HandleBuilderAmountChanged(int freeBuilders, int totalBuilders)
        {
            _builderText.text = string.Format("{0}/{1}", freeBuilders, totalBuilders);
        }

        /// <summary>
        /// This is the entry point the mediator calls, and it passes the counts through unchanged.
        /// </summary>
        internal void SetBuilderAmounts(int freeBuilders, int totalBuilders)
        {
            HandleBuilderAmountChanged(freeBuilders, totalBuilders);
        }
    }
}
