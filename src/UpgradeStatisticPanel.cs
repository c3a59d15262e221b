/*
 * Draws one upgrade statistic row: an icon, a text, two fill bars for current and upgraded
 * progress, and a highlight bar that animates the gain. SetViewData is the entry point. It clamps
 * both progress values to 0..1, sets the fills and places the highlight where the current fill
 * ends. It then starts AnimateOverTime to widen the highlight over 0.4 seconds. The running
 * coroutine handle is kept so InvalidateCoroutine can stop it, and the coroutine clears the handle
 * itself when it finishes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStatisticPanel : MonoBehaviour
{
    [SerializeField] private Image _iconImage = default;
    [SerializeField] private Image _progressCurrentImage = default;
    [SerializeField] private Image _progressUpgradedImage = default;
    [SerializeField] private TextMeshProUGUI _statisticText = default;
    [SerializeField] private RectTransform _barFx = default;
    /// <summary>
    /// Width and x offset in UI units that stand for a progress of 1; both the highlight position
    /// and its width are scaled by it.
    /// </summary>
    [SerializeField] float maxLength = 370f;
    private Coroutine _upgradeHighlightCoroutine;

    public void SetIcon(string spritePath)
    {
        _iconImage.sprite = Resources.Load<Sprite>(spritePath);
    }

    public void SetProgressCurrent(float value)
    {
        _progressCurrentImage.fillAmount = Mathf.Clamp01(value);
    }

    public void SetProgressUpgraded(float value)
    {
        _progressUpgradedImage.fillAmount = Mathf.Clamp01(value);
    }

    public void SetText(string value)
    {
        _statisticText.text = value;
    }

    /// <summary>
    /// Coroutine for smoothly growing the highlight bar from the current progress to the next, upgraded value
    /// </summary>
    private System.Collections.IEnumerator AnimateOverTime(float upgradeCurrent, float upgradeNext, float duration)
    {
        float timer = 0;

        // The loop runs while timer <= duration, so on the last frame the fraction clamps to 1 and
        // the bar reaches its full gain width.
        while (timer <= duration)
        {
            // Width is the progress gain times the elapsed fraction: current 0.3, next 0.5 and
            // maxLength 370 give 74 at the end; a negative gain gives width 0 because Mathf.Lerp
            // clamps its factor.
            _barFx.sizeDelta = new Vector2(Mathf.Lerp(0, maxLength, (upgradeNext - upgradeCurrent) * Mathf.Clamp01(timer / duration)), _barFx.sizeDelta.y);
            timer += Time.deltaTime;
            yield return null;
        }

        // Clears the stored handle once the animation has run its course.
        InvalidateCoroutine();
    }

    /// <summary>
    /// Controller method for successive call of relevant methods for statistic panel
    /// </summary>
    /// <param name="upgradeStatisticViewData">The structure describing a set of visual statistic parameters for a certain building/troop on a certain level</param>
    public void SetViewData(UpgradeStatisticViewData upgradeStatisticViewData)
    {
        SetIcon(upgradeStatisticViewData.SpritePath);

        float upgradeCurrent = Mathf.Clamp01(upgradeStatisticViewData.ProgressCurrent);
        float upgradeNext = Mathf.Clamp01(upgradeStatisticViewData.ProgressNext);

        _progressCurrentImage.fillAmount = upgradeCurrent;
        _progressUpgradedImage.fillAmount = upgradeNext;
        _upgradeHighlightCoroutine = StartCoroutine(AnimateOverTime(upgradeCurrent, upgradeNext, 0.4f));

        // The highlight starts where the current fill ends, 0.3 × 370 = 111, so its growing width
        // covers exactly the upgraded part.
        _barFx.anchoredPosition = new Vector2(Mathf.Lerp(0, maxLength, upgradeCurrent), _barFx.anchoredPosition.y);
        _statisticText.text = upgradeStatisticViewData.Text;
    }

    public void InvalidateCoroutine()
    {
        if (_upgradeHighlightCoroutine != null)
        {
            StopCoroutine(_upgradeHighlightCoroutine);
            _upgradeHighlightCoroutine = null;
        }
    }
}
