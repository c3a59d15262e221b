/// <summary>
/// Read-only alliance data: a numeric ID, a name and a level.
/// </summary>
public interface IAllianceMutableModel
{
    int ID { get; }
    string Name { get; }
    int Level { get; }
}
