/// <summary>
/// One statistic of an entity at one level: its text, raw value (compared between levels on the
/// upgrade screen), icon path and the bar's fill as a fraction.
/// </summary>
public class InfoStatisticViewData
{
    public string SpritePath;
    public string Text;
    public float Value;
    public float Progress;
}
