namespace jalnemex.core
{
    /// <summary>
    /// A predicate over T that is contravariant, so a filter of a base type can stand in for a
    /// filter of a derived type.
    /// </summary>
    public interface IFilter<in T>
    {
        bool Filter(T input);
    }
}
