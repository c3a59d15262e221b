/*
 * Dialog view for boosting all entities of one type. It turns Unity button clicks into plain C#
 * events, with both the close and background buttons raising CloseButtonClicked. Listeners are
 * added in OnEnable and removed in OnDisable, so each enable adds exactly one listener per button.
 * The mediator pushes the icon, cost and description text through the internal setters.
 */
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    using TMPro;

    public class EntityBoostAllView : SoundView
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button backgroundButton;
        [SerializeField] private Button boostAllButton;
        [SerializeField] private TextMeshProUGUI boostAllButtonText;
        [SerializeField] private TextMeshProUGUI descriptionText;

        [SerializeField] private Image CurrencyIcon;

        public event Action CloseButtonClicked;
        public event Action BoostAllButtonClicked;

        protected override void OnEnable()
        {
            base.OnEnable();
            closeButton.onClick.AddListener(OnCloseButtonClicked);
            backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            boostAllButton.onClick.AddListener(OnBoostAllButtonClicked);
        }

        private void OnDisable()
        {
            closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            boostAllButton.onClick.RemoveListener(OnBoostAllButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            CloseButtonClicked?.Invoke();
        }

        private void OnBoostAllButtonClicked()
        {
            BoostAllButtonClicked?.Invoke();
        }

        internal void SetBoostAllCurrency(Sprite currencyIcon)
        {
            CurrencyIcon.sprite = currencyIcon;
        }

        internal void SetBoostAllCost(int entityBostCost)
        {
            // The cost is shown as a bare integer with no currency text, because the icon is set
            // separately.
            boostAllButtonText.text = entityBostCost.ToString();
        }

        internal void SetDescription(int count, float multiplier, string time)
        {
            // For example, count 3 and multiplier 2.5 give "Boost the production of all 3
            // collectors of this type by 2.5x for" followed by the formatted time and a question
            // mark.
            descriptionText.text = $"Boost the production of all {count} collectors of this type by {multiplier}x for {time}?";
        }
    }
}
