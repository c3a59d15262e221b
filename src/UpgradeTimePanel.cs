/*
 * Holds the labels of an upgrade-time readout: an original time and a real time, each with a title
 * and a value. Callers set each text separately. SetOriginalTimeActive shows or hides the whole
 * original-time group by toggling its container's GameObject.
 */
using TMPro;
using UnityEngine;

public class UpgradeTimePanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI realTimeTitle;
    [SerializeField] private TextMeshProUGUI realTimeValue;
    [SerializeField] private TextMeshProUGUI originalTimeTitle;
    [SerializeField] private TextMeshProUGUI originalTimeValue;
    [SerializeField] private Transform       originalTimePanel;

    internal void SetRealTimeText(string timeText)
    {
        realTimeValue.text = timeText;
    }

    internal void SetRealTimeTitle(string title)
    {
        realTimeTitle.text = title;
    }

    internal void SetOriginalTimeText(string timeText)
    {
        originalTimeValue.text = timeText;
    }

    internal void SetOriginalTimeTitle(string title)
    {
        originalTimeTitle.text = title;
    }

    internal void SetOriginalTimeActive(bool state)
    {
        originalTimePanel.gameObject.SetActive(state);
    }
}
