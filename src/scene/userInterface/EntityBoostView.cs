/*
 * Dialog view for boosting one entity. It turns the close, background and boost button clicks into
 * C# events, with both the close and background buttons raising CloseButtonClicked. Listeners are
 * attached in OnEnable and detached in OnDisable, and both methods call the SoundView base first.
 * The mediator fills the currency icon, the cost text and the description through the internal
 * setters.
 */
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    using TMPro;

    public class EntityBoostView : SoundView
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button backgroundButton;
        [SerializeField] private Button boostButton;
        [SerializeField] private TextMeshProUGUI boostButtonText;
        [SerializeField] private TextMeshProUGUI descriptionText;
        [SerializeField] private TextMeshProUGUI headerText;
        [SerializeField] private Image CurrencyIcon;

        public event Action CloseButtonClicked;
        public event Action BoostButtonClicked;

        private void OnEnable()
        {
            base.OnEnable();
            closeButton.onClick.AddListener(OnCloseButtonClicked);
            backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            boostButton.onClick.AddListener(OnBoostButtonClicked);
        }

        private void OnDisable()
        {
            base.OnDisable();
            closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            boostButton.onClick.RemoveListener(OnBoostButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            CloseButtonClicked?.Invoke();
        }

        private void OnBoostButtonClicked()
        {
            BoostButtonClicked?.Invoke();
        }

        internal void SetBoostCurrency(Sprite currencyIcon)
        {
            CurrencyIcon.sprite = currencyIcon;
        }

        internal void SetBoostCost(int entityBostCost)
        {
            // The cost is shown as a bare integer, because the currency is shown by the icon.
            boostButtonText.text = entityBostCost.ToString();
        }

        internal void SetDescription(string name, float multiplier, string time)
        {
            // For example, name "Mill", multiplier 2 and a formatted time give "Boost the Mill
            // production speed by 2x for" followed by that time and a question mark.
            descriptionText.text = $"Boost the {name} production speed by {multiplier}x for {time}?";
        }
    }
}
