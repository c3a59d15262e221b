/*
 * Displays a price by writing an integer amount into a text field, swapping the currency icon
 * sprite and recoloring the price text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PricePanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI priceTextField;

    [SerializeField]
    private Image currencyIco;

    internal void SetPrice(int amount) => priceTextField.text = amount.ToString();
    internal void SetIcoSprite(Sprite icoSprite) => currencyIco.sprite = icoSprite;

    internal void SetPriceColor(Color color) => priceTextField.color = color;
}
