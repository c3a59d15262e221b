/*
 * One label/value row used by BaseDescriptionPanelView; each setter replaces the text of one
 * field.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

public class InfoDescriptionPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _labelText;
    [SerializeField]
    private TextMeshProUGUI _valueText;

    public void SetLabelText(string value)
    {
        this._labelText.text = value;
    }
    public void SetValueText(string value)
    {
        this._valueText.text = value;
    }
}
}
