/*
 * Screen view for the currency store. It forwards the menu and close clicks and each currency
 * button's PurchaseSignal as plain C# events for the mediator. SetStoreCurrencyData maps the
 * entries onto a fixed, serialized array of buttons by index and hides the buttons it does not
 * use. Listeners are attached in OnEnable and removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.sound;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {

	public class ShopCurrencyView : SoundView {

        [SerializeField]
        private ShopCurrencyButton[] currencyButtons;
        [SerializeField] 
        private Button menuButton;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private TextMeshProUGUI HeaderText;

        public event Action<string> StoreButtonClicked;
        public event Action MenuButtonClicked;
        public event Action CloseButtonClicked;
        protected override void OnEnable() {
            base.OnEnable();
            this.menuButton.onClick.AddListener(this.OnMenuButtonClicked);
            this.closeButton.onClick.AddListener(this.OnCloseButtonClicked);
            // Each button's signal feeds the single OnPurchaseSignal handler, which sends the
            // clicked entry's ID on through StoreButtonClicked.
            for (int i = 0; i < currencyButtons.Length; i++) {
                currencyButtons[i].PurchaseSignal.AddListener(OnPurchaseSignal);
            }
		}

        protected override void OnDisable() {
            base.OnDisable();

            this.menuButton.onClick.RemoveListener(this.OnMenuButtonClicked);
            this.closeButton.onClick.RemoveListener(this.OnCloseButtonClicked);

            for (int i = 0; i < currencyButtons.Length; i++) {
                currencyButtons[i].PurchaseSignal.RemoveListener(OnPurchaseSignal);
            }
        }

        public void SetStoreCurrencyData(List<ShopCurrencyStoreViewData> datas) {
            for (int i = 0; i < currencyButtons.Length; i++) {
                ShopCurrencyButton button = currencyButtons[i];
                // For example, with four buttons and three entries, buttons 0 to 2 stay active and
                // button 3 is hidden.
                button.gameObject.SetActive((i < datas.Count) );
            }

            // The number of entries must not exceed currencyButtons.Length, because entry i is
            // written to button i.
            for (int i = 0; i < datas.Count; i++) {
                ShopCurrencyStoreViewData data = datas[i];
                ShopCurrencyButton button = currencyButtons[i];
                button.Initialize(data);
            }
        }


        private void OnPurchaseSignal(string obj) {
            if (StoreButtonClicked != null) {
                StoreButtonClicked(obj);
            }
        }


		private void OnMenuButtonClicked() {
			if (this.MenuButtonClicked != null) {
				this.MenuButtonClicked();
			}
		}

		private void OnCloseButtonClicked() {
			if (this.CloseButtonClicked != null) {
				this.CloseButtonClicked();
			}
		}

        public void SetHeader(string text){
            HeaderText.text = text;
        }
	}
}
