/*
 * Draws a tab that can be shown as selected and can carry one numeric badge, either red or blue.
 * Selecting it shows the fill and turns the text black; deselecting it hides the fill and paints
 * the text in FillColor. At most one badge is visible, because setting either badge hides the
 * other. A value of zero or below hides the badge being set.
 */
using TMPro;
using UnityEngine;
using Color = UnityEngine.Color;
using UnityEngine.UI;
using DG.Tweening;

namespace jalnemex.strategy.scene.userInterface
{
public class PanelTab : MonoBehaviour
{
    [SerializeField] public GameObject Fill;
    [SerializeField] public TextMeshProUGUI Text;
    [SerializeField] public Color FillColor;

    [SerializeField] public GameObject RedCounter;
    [SerializeField] public TextMeshProUGUI RedCounterText;
    [SerializeField] public GameObject BlueCounter;
    [SerializeField] public TextMeshProUGUI BlueCounterText;
    
    private bool _selected = false;
    
    public void Selected(bool value)
    {
        // Repeated calls with the same state return early, so a first Selected(false) on a fresh
        // tab leaves its fill and text color as authored.
        if(_selected == value)
            return;
        
        _selected = value;
        
        if(value)
        {
            Fill.SetActive(true);
            Text.color = UnityEngine.Color.black;
        }
        else
        {
            Fill.SetActive(false);
            Text.color = FillColor;
        }
    }

    public void SetRedCounter(int value)
    {
        BlueCounter.SetActive(false);
        if (value > 0)
        {
            RedCounter.SetActive(true);
            RedCounterText.text = value.ToString();
        }
        else
        {
            RedCounter.SetActive(false);
        }
        
    }

    public void SetBlueCounter(int value)
    {
        RedCounter.SetActive(false);
        
        if (value > 0)
        {
            BlueCounter.SetActive(true);
            BlueCounterText.text = value.ToString();
        }
        else
        {
            BlueCounter.SetActive(false);
        }
        
    }
}
}
