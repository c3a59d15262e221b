/*
 * A repository keyed by TKey instead of an int ID, with lookup, an existence check, a count, a
 * positional indexer, enumeration, add, remove by value or by key, and clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.repositories
{
    public interface IUnindexedComponentRepository<TValue, TKey>
    {
        TValue FindByKey(TKey key);
        bool Exists(TKey key);
        int Count();
        TValue this[int index]
        {
            get;
        }

        IEnumerable<TValue> Items();
        bool Add(TValue value);
        bool Remove(TValue value);
        bool Remove(TKey key);
        void Clear();
    }
}
