/*
 * Label and value text for one description row; instances are pooled and reused by
 * BaseDescriptionPanelMediator.
 */
namespace jalnemex.strategy.scene.userInterface
{
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DescriptionPanelViewData
{
    public string LabelText;
    public string ValueText;
}
}
