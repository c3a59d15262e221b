/*
 * Holds one army statistic row with separate label and value texts, and lets callers replace
 * either string directly.
 */
using UnityEngine;
using TMPro;

public class ArmyStatisticPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _labelText = default;
    [SerializeField] private TextMeshProUGUI _valueText = default;

    public void SetLabelText(string value)
    {
        _labelText.text = value;
    }
    public void SetValueText(string value)
    {
        _valueText.text = value;
    }
}
