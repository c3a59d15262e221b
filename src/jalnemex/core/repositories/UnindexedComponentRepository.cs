/*
 * Keeps the values in a list, which gives index order, and in a dictionary from each value's key,
 * which gives lookup. Add, Remove and Clear always update both, so the two always hold the same
 * values. Keys are computed by _func from the value itself.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.core.repositories
{
    /// <summary>
    /// Keeps values in insertion order and finds them by the key that func reads from each value.
    /// A key can be stored once.
    /// </summary>
    public class UnindexedComponentRepository<TValue, TKey> : IUnindexedComponentRepository<TValue, TKey>
    {
        private readonly Func<TValue, TKey> _func;
        private readonly List<TValue> _items = new List<TValue>();
        private readonly Dictionary<TKey, TValue> _byKey;

        public UnindexedComponentRepository(Func<TValue, TKey> func, IEqualityComparer<TKey> comparer = null)
        {
            _func = func;
            _byKey = new Dictionary<TKey, TValue>(comparer ?? EqualityComparer<TKey>.Default);
        }

        public TValue this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>
        /// Returns default(TValue), which is null for a class, when the key is absent.
        /// </summary>
        public TValue FindByKey(TKey key)
        {
            TValue value;
            _byKey.TryGetValue(key, out value);
            return value;
        }

        public bool Exists(TKey key)
        {
            return _byKey.ContainsKey(key);
        }

        public int Count()
        {
            return _items.Count;
        }

        public IEnumerable<TValue> Items()
        {
            return _items;
        }

        public bool Add(TValue value)
        {
            var key = _func(value);
            // A second value with the same key is refused with false, and the first value stays.
            if (_byKey.ContainsKey(key))
            {
                return false;
            }

            _items.Add(value);
            _byKey.Add(key, value);
            return true;
        }

        public bool Remove(TValue value)
        {
            // The key is computed again through _func, so if the value's key has changed since
            // Add, this removes whatever is stored under the new key instead.
            return Remove(_func(value));
        }

        public bool Remove(TKey key)
        {
            TValue value;
            if (!_byKey.TryGetValue(key, out value))
            {
                return false;
            }

            _byKey.Remove(key);
            // List.Remove does a linear search and removes the first element equal to the stored
            // value.
            _items.Remove(value);
            return true;
        }

        public void Clear()
        {
            _items.Clear();
            _byKey.Clear();
        }
    }
}
