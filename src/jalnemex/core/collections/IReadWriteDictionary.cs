/*
 * Adds a settable indexer, which uses new to hide the get-only one inherited from
 * IReadOnlyDictionary.
 */
namespace jalnemex.core.collections
{
    public interface IReadWriteDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
        new TValue this[TKey key] { get; set; }
    }
}
