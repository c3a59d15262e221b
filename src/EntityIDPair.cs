/// <summary>
/// Pair of entity ids, one for the source and one for the target.
/// </summary>
public class EntityIDPair
{
    public int EntityIDFrom;
    public int EntityIDTo;

    public EntityIDPair( int entityIDFrom, int entityIdTo )
    {
        EntityIDFrom = entityIDFrom;
        EntityIDTo = entityIdTo;
    }
}
