/*
 * Reports a currency amount once the user finishes editing the input field. The text is parsed
 * with TryParse and, if it is a whole number and the event has subscribers, raised together with
 * the panel's currency type.
 */
using System;
using jalnemex.strategy.currency;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyInputPanel : MonoBehaviour
{
    [SerializeField] public CurrencyType CurrencyType;
    [SerializeField] public InputField InputField;

    public event Action<CurrencyType, int> CurrencyAmountChanged;

    private void OnEnable()
    {
        InputField.onEndEdit.AddListener(HandleInputFieldFinishedEditing);
    }

    private void OnDisable()
    {
        // Disabling clears the field, so the panel opens empty the next time it is enabled.
        InputField.text = string.Empty;
        InputField.onEndEdit.RemoveListener(HandleInputFieldFinishedEditing);
    }

    private void HandleInputFieldFinishedEditing(string arg0)
    {
        if(CurrencyAmountChanged != null)
        {
            var amount = 0;

            // Non-numeric text is dropped silently, while zero and negative numbers do pass
            // through.
            if(int.TryParse(arg0, out amount))
            {
                CurrencyAmountChanged(CurrencyType, amount);
            }
        }
    }
}
