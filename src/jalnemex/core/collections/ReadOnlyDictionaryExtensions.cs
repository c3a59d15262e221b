using System.Collections.Generic;
using jalnemex.core.pools;

namespace jalnemex.core.collections
{
    /// <summary>
    /// Lookups on the project's dictionaries. The int-keyed ones treat keys as levels, in key
    /// order whatever the order the pairs were stored in.
    /// </summary>
    public static class ReadOnlyDictionaryExtensions
    {
        /// <summary>
        /// The value for key, or the default value when the key is missing.
        /// </summary>
        public static TValue TryGet<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.ContainsKey(key) ? dictionary[key] : default(TValue);
        }

        public static bool TryGetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, out TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                value = dictionary[key];
                return true;
            }

            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Same as the indexer: throws for a missing key.
        /// </summary>
        public static TValue GetFromKey<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary[key];
        }

        /// <summary>
        /// 0 when the dictionary is empty.
        /// </summary>
        public static int GetMaxKey<TValue>(this IReadOnlyDictionary<int, TValue> dictionary)
        {
            KeyValuePair<int, TValue> entry;
            return GetMaxEntry(dictionary, out entry) ? entry.Key : 0;
        }

        /// <summary>
        /// The value of the largest key; the default value when the dictionary is empty.
        /// </summary>
        public static TValue GetByMaxKey<TValue>(this IReadOnlyDictionary<int, TValue> dictionary)
        {
            KeyValuePair<int, TValue> entry;
            return GetMaxEntry(dictionary, out entry) ? entry.Value : default(TValue);
        }

        /// <summary>
        /// The pair with the largest key not above key; false when every key is above it.
        /// </summary>
        public static bool GetByLessOrEqualKey<TValue>(this IReadOnlyDictionary<int, TValue> dictionary, int key, out KeyValuePair<int, TValue> entry)
        {
            var pairs = ListPool<KeyValuePair<int, TValue>>.Allocate();
            dictionary.GetKeyValues(pairs);

            var found = false;
            entry = default(KeyValuePair<int, TValue>);
            for (var i = 0; i < pairs.Count; i++)
            {
                var pair = pairs[i];
                if (pair.Key <= key && (!found || pair.Key > entry.Key))
                {
                    entry = pair;
                    found = true;
                }
            }

            ListPool<KeyValuePair<int, TValue>>.Free(ref pairs);
            return found;
        }

        /// <summary>
        /// Sum of the values of every key up to and including key, e.g. {0: 1, 1: 2, 2: 1} gives 3
        /// up to 1.
        /// </summary>
        public static int GetCummulativeUpTo(this IReadOnlyDictionary<int, int> dictionary, int key)
        {
            var pairs = ListPool<KeyValuePair<int, int>>.Allocate();
            dictionary.GetKeyValues(pairs);

            var sum = 0;
            for (var i = 0; i < pairs.Count; i++)
            {
                if (pairs[i].Key <= key)
                {
                    sum += pairs[i].Value;
                }
            }

            ListPool<KeyValuePair<int, int>>.Free(ref pairs);
            return sum;
        }

        /// <summary>
        /// The smallest key whose cumulative sum reaches value, e.g. {0: 1, 1: 2, 2: 1} gives 1 for
        /// 3. -1 when even the whole sum stays below value.
        /// </summary>
        public static int GetKeyForCumulativeValue(this IReadOnlyDictionary<int, int> dictionary, int value)
        {
            var pairs = ListPool<KeyValuePair<int, int>>.Allocate();
            dictionary.GetKeyValues(pairs);
            pairs.Sort((x, y) => x.Key.CompareTo(y.Key));

            var result = -1;
            var sum = 0;
            for (var i = 0; i < pairs.Count; i++)
            {
                sum += pairs[i].Value;
                if (sum >= value)
                {
                    result = pairs[i].Key;
                    break;
                }
            }

            ListPool<KeyValuePair<int, int>>.Free(ref pairs);
            return result;
        }

        private static bool GetMaxEntry<TValue>(IReadOnlyDictionary<int, TValue> dictionary, out KeyValuePair<int, TValue> entry)
        {
            var pairs = ListPool<KeyValuePair<int, TValue>>.Allocate();
            dictionary.GetKeyValues(pairs);

            var found = false;
            entry = default(KeyValuePair<int, TValue>);
            for (var i = 0; i < pairs.Count; i++)
            {
                if (!found || pairs[i].Key > entry.Key)
                {
                    entry = pairs[i];
                    found = true;
                }
            }

            ListPool<KeyValuePair<int, TValue>>.Free(ref pairs);
            return found;
        }
    }
}
