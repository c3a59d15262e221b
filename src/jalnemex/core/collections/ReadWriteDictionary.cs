/*
 * Wraps a Dictionary and adds buffer-filling enumeration. Each Get method appends to the caller's
 * list without clearing it and returns whether the dictionary held any entries.
 */
using System.Collections.Generic;

namespace jalnemex.core.collections
{
    /// <summary>
    /// Setting a key adds it or replaces its value; getting a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    public class ReadWriteDictionary<TKey, TValue> : IReadWriteDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public int Count
        {
            get { return _items.Count; }
        }

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            // The setter adds a missing key or overwrites an existing one; it never throws for a
            // duplicate.
            set { _items[key] = value; }
        }

        /// <summary>
        /// Keys come out in the order the underlying Dictionary enumerates them, which is not
        /// guaranteed to be insertion order.
        /// </summary>
        public bool GetKeys(IList<TKey> buffer)
        {
            foreach (var key in _items.Keys)
            {
                buffer.Add(key);
            }

            return _items.Count > 0;
        }

        public bool GetValues(IList<TValue> buffer)
        {
            foreach (var value in _items.Values)
            {
                buffer.Add(value);
            }

            return _items.Count > 0;
        }

        public bool GetKeyValues(IList<KeyValuePair<TKey, TValue>> buffer)
        {
            foreach (var pair in _items)
            {
                buffer.Add(pair);
            }

            return _items.Count > 0;
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }
    }
}
