/*
 * Extends the read-only repository with add, remove by entry or by ID, and clear, for entries that
 * carry an ID.
 */
namespace jalnemex.core.repositories
{
    public interface ICrudRepository<T> : IReadOnlyRepository<T> where T : IHaveID
    {
        bool Add(T entry);

        bool Remove(T entry);

        bool Remove(int ID);

        void Clear();
    }
}
