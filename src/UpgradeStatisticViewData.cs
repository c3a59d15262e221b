/// <summary>
/// Data for one statistic row; progress values are clamped to 0..1 when shown.
/// </summary>
public class UpgradeStatisticViewData
{
    public string SpritePath;
    public string Text;
    public float ProgressCurrent;
    public float ProgressNext;
}
