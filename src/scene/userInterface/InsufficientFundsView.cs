/*
 * Popup view that turns its buttons into two C# events. The buy button raises
 * BuyButtonClickSignal. Both the close button and the background button raise
 * CloseButtonClickSignal, so tapping outside counts as closing. Listeners are added on enable and
 * removed on disable, each after calling the SoundView base. The internal setters write the title,
 * question and price text, and the icon setter keeps the current sprite when given null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class InsufficientFundsView : SoundView
    {   
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _backgroundButton;
        [SerializeField] private Button _buyButton;

        [SerializeField] private TextMeshProUGUI _titleTextField;
        [SerializeField] private TextMeshProUGUI _infoTextField;
        [SerializeField] private TextMeshProUGUI _priceTextField;
        [SerializeField]
        private Image CurrencyIcon;

        public event System.Action BuyButtonClickSignal;
        public event System.Action CloseButtonClickSignal;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            _buyButton.onClick.AddListener(OnBuyButtonClicked);
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _backgroundButton.onClick.AddListener(OnCloseButtonClicked);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();

            _buyButton.onClick.RemoveListener(OnBuyButtonClicked);
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
        }

        private void OnBuyButtonClicked()
        {
            // Raising is skipped when nobody has subscribed, since invoking a null event would
            // throw.
            if(BuyButtonClickSignal != null)
            {
                BuyButtonClickSignal.Invoke();
            }
        }

        private void OnCloseButtonClicked()
        {
            if(CloseButtonClickSignal != null)
            {
                CloseButtonClickSignal.Invoke();
            }
        }

        internal void SetMissingCurrencyNameAndAmount(string missingCurrencyName, int missingCurrencyAmount)
        {
            // For the name "Gold" and the amount 70, this shows "You need more Gold" and "Buy the
            // missing 70 Gold?".
            _titleTextField.text = $"You need more {missingCurrencyName}";
            _infoTextField.text = $"Buy the missing {missingCurrencyAmount} {missingCurrencyName}?";
        }

        internal void SetPrice(int price)
        {
            _priceTextField.text = price.ToString();
        }

        public void SetCurrencyIcon(Sprite currencyIcon)
        {
            if (currencyIcon != null)
            {
                CurrencyIcon.sprite = currencyIcon;
            }
        }
    }
}
