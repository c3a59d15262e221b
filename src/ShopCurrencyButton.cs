/*
 * One entry of the currency store. Initialize copies the entry's ID, name, amount with its
 * currency icon, and price text into the labels. A click on the purchase button dispatches
 * PurchaseSignal with that stored ID. The click listener is attached only while the component is
 * enabled, so a disabled entry never dispatches.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.userInterface;

public class ShopCurrencyButton : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Image _currencyIcon;
    [SerializeField]
    private TextMeshProUGUI _value;
    [SerializeField]
    private TextMeshProUGUI _cost;
    [SerializeField]
    private TextMeshProUGUI _costUnit;
    [SerializeField]
    private Button _purchaseButton;

    /// <summary>
    /// Set by Initialize and sent as the payload of PurchaseSignal, so a click before Initialize
    /// dispatches whatever value the field already holds.
    /// </summary>
    public string ID;
    public Signal<string> PurchaseSignal = new Signal<string>();

    private void OnEnable() {
        _purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
    }

    private void OnDisable() {
        _purchaseButton.onClick.RemoveListener(OnPurchaseButtonClick);
    }

    internal void Initialize(ShopCurrencyStoreViewData data) {
        ID = data.ID;
        SetName(data.Name);
        SetValue(data.Value, data.CurrencyIcon);
        SetCost(data.Cost);
    }

    private void OnPurchaseButtonClick() {
        if (PurchaseSignal != null) {
            PurchaseSignal.Dispatch(ID);
        }
    }

    private void SetValue(float value, Sprite icon) {
        // The float is shown through its default ToString, so an amount of 1500 is displayed as
        // "1500" with no grouping or unit.
        _value.text = value.ToString();
        _currencyIcon.sprite = icon;
    }

    private void SetCost(string cost) {
        _cost.text = cost;
    }

    private void SetName(string name) {
        _name.text = name;
    }

    private void SetIcoSprite(Sprite icon) {
        _icon.sprite = icon;
    }
}
