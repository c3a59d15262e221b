using System;
using System.Collections.Generic;
using jalnemex.core.pools;

namespace jalnemex.core.collections
{
    /// <summary>
    /// Builds a read-only dictionary from a list, keeping the list's order, and reads it by position.
    /// </summary>
    public static class ReadOnlyDictionaryIndexExtensions
    {
        /// <summary>
        /// Keys come from keySelector; the pairs keep the list's order. When a key repeats, its first
        /// item counts.
        /// </summary>
        public static IReadOnlyDictionary<TKey, TValue> MakeDictionary<TKey, TValue>(this IList<TValue> list, Func<TValue, TKey> keySelector, IEqualityComparer<TKey> comparer = null, bool reverseMapping = false)
        {
            var keys = new TKey[list.Count];
            for (var i = 0; i < keys.Length; i++)
            {
                keys[i] = keySelector(list[i]);
            }
            return new ReadOnlyDictionary<TKey, TValue>(keys, list, comparer, reverseMapping);
        }

        /// <summary>
        /// The value at the position, or the default value when the position is out of range.
        /// </summary>
        public static TValue GetValueByIndex<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, int index)
        {
            var values = ListPool<TValue>.Allocate();
            dictionary.GetValues(values);
            var value = index >= 0 && index < values.Count ? values[index] : default(TValue);
            ListPool<TValue>.Free(ref values);
            return value;
        }

        /// <summary>
        /// The position of the key, or -1 when it is missing.
        /// </summary>
        public static int GetIndexByKey<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            var comparer = EqualityComparer<TKey>.Default;
            var keys = ListPool<TKey>.Allocate();
            dictionary.GetKeys(keys);
            var index = -1;
            for (var i = 0; i < keys.Count; i++)
            {
                if (comparer.Equals(keys[i], key))
                {
                    index = i;
                    break;
                }
            }
            ListPool<TKey>.Free(ref keys);
            return index;
        }

        /// <summary>
        /// The values in order.
        /// </summary>
        public static IEnumerable<TValue> Values<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary)
        {
            var values = new List<TValue>();
            dictionary.GetValues(values);
            return values;
        }
    }
}
