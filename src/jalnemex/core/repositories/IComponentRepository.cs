namespace jalnemex.core.repositories
{
    /// <summary>
    /// A repository whose values are found both by their own id and by their owner key.
    /// </summary>
    public interface IComponentRepository<TValue, TKey> : ICrudRepository<TValue>, IComponent<TValue, TKey>
        where TValue : IHaveID
    {
    }
}
