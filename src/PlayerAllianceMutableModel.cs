/// <summary>
/// Mutable player alliance record implementing IAllianceMutableModel with settable ID, Name, Level
/// and PlayerRank; the private Entry enum numbers those same fields as columns 0 to 3.
/// </summary>
public class PlayerAllianceMutableModel : IAllianceMutableModel
{
    enum Entry
    {
        ID = 0,
        Name = 1,
        Level = 2,
        PlayerRank = 3
    }

    public PlayerAllianceMutableModel()
    {
    }

    public int ID { get; set; }
    public string Name { get; set; }
    public int Level { get; set; }
    public int PlayerRank { get; set; }
}
