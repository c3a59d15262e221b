/// <summary>
/// How a held repeat button repeats once it has been held for its threshold: every
/// TimeForNextTroopSeconds it clicks Multiplier times at once.
/// </summary>
public class ClickRate
{
    public float TimeForNextTroopSeconds;
    public int Multiplier;

    public ClickRate(float timeForNextTroopSeconds, int multiplier)
    {
        TimeForNextTroopSeconds = timeForNextTroopSeconds;
        Multiplier = multiplier;
    }
}
