/*
 * Displays one loot entry: a currency icon and an amount already formatted as text by the caller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LootType : MonoBehaviour {
    [SerializeField] private Image CurrencyIcon;
    [SerializeField] private TextMeshProUGUI CurrencyAmount;

    public void Initialize(string amount, Sprite image)
    {
        CurrencyAmount.text = amount;
        CurrencyIcon.sprite = image;
    }
}
