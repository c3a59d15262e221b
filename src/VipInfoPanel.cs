/*
 * Fills one VIP level card from a VipInfoData. Initialize writes the level and points text,
 * toggles the active background and the points panel, then shows one VipDescription row per bonus
 * and fills the rows in the dictionary's enumeration order. The rows come from a fixed serialized
 * array, so Bonuses.Count must not exceed its length.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VipInfoPanel : MonoBehaviour 
{
    [SerializeField]
    private TextMeshProUGUI         LevelText;
    [SerializeField]
    private TextMeshProUGUI         PointsLeft;
    [SerializeField]
    public Button                   AddPointsButton;
    [SerializeField]
    private GameObject              PointsPanel;
    [SerializeField]
    private VipDescription[]        VipDesciprions;
    [SerializeField]
    private GameObject              ActiveBackground;
    [SerializeField]
    private GameObject              NormalBackground;

    [SerializeField]
    public ScrollRectNested NestedScrollRect;

    public void Initialize(jalnemex.strategy.vip.view.VipInfoData data)
    {
        SetLevel(data.Level);
        SetActive(data.Active);
        SetBonusesCount(data.Bonuses.Count);
        InitializeBonuses(data.Bonuses);
        SetPointsLeft(data.PointText);
        SetPointPanelState(data.PointPanelActive);
    }

    private void SetLevel(string level)
    {
        LevelText.text = level;
    }

    private void SetPointsLeft(string points)
    {
        PointsLeft.text = points;
    }

    private void SetPointPanelState(bool state)
    {
        PointsPanel.SetActive(state);
    }

    private void SetActive(bool state)
    {
        ActiveBackground.SetActive(state);
    }

    /// <summary>
    /// Row i is visible only when i &lt; count. For example, with 5 rows and 3 bonuses, rows 0 to 2
    /// are shown and rows 3 and 4 are hidden.
    /// </summary>
    private void SetBonusesCount(int count)
    {
        for (int i = 0; i < VipDesciprions.Length; i++)
        {
            VipDesciprions[i].gameObject.SetActive(i < count);
        }
    }

    /// <summary>
    /// Indexes the row array with no bound check, so it relies on SetBonusesCount having been given
    /// the same count. Each entry's key becomes the row name and its value the amount.
    /// </summary>
    private void InitializeBonuses(System.Collections.Generic.Dictionary<string, string> bonuses)
    {
        int i = 0;
        foreach (var item in bonuses)
        {
            VipDesciprions[i].SetName(item.Key);
            VipDesciprions[i].SetAmount(item.Value);
            i++;
        }
    }
}
