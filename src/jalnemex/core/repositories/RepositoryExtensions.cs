using System.Collections.Generic;

namespace jalnemex.core.repositories
{
    public static class RepositoryExtensions
    {
        /// <summary>
        /// Adds every stored entry to buffer in order, so the caller can change the repository
        /// while walking the copy.
        /// </summary>
        public static void FillData<T>(this IReadOnlyRepository<T> repository, IList<T> buffer) where T : IHaveID
        {
            for (var i = 0; i < repository.Count(); i++)
            {
                buffer.Add(repository[i]);
            }
        }

        public static void FillData<TValue, TKey>(this IUnindexedComponentRepository<TValue, TKey> repository, IList<TValue> buffer)
        {
            for (var i = 0; i < repository.Count(); i++)
            {
                buffer.Add(repository[i]);
            }
        }
    }
}
