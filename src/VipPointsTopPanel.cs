using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Header of the VIP screens: a description and the progress bar from the current level's points
/// to the next level's, with the player's points.
/// </summary>
public class VipPointsTopPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _descriptionText;
    [SerializeField]
    private TextMeshProUGUI _currentPointsText;
    [SerializeField]
    private TextMeshProUGUI _nextPointsText;
    [SerializeField]
    private TextMeshProUGUI _currentLevelText;
    [SerializeField]
    private TextMeshProUGUI _nextLevelText;
    [SerializeField]
    private TextMeshProUGUI _pointsText;
    [SerializeField]
    private Image _progressImage;

    public void SetDescription(string description)
    {
        _descriptionText.text = description;
    }

    /// <summary>
    /// fillAmount is the fraction of the way to the next level, from 0 to 1.
    /// </summary>
    public void SetProgressBar(string current, string next, string currLevel, string nextLevel, string currPoints, float fillAmount)
    {
        _currentPointsText.text = current;
        _nextPointsText.text = next;
        _currentLevelText.text = currLevel;
        _nextLevelText.text = nextLevel;
        _pointsText.text = currPoints;
        _progressImage.fillAmount = fillAmount;
    }
}
