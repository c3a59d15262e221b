using System.Collections.Generic;
using jalnemex.core.pools;

namespace jalnemex.strategy
{
    public static class Utils
    {
        /// <summary>
        /// The value under key; for a missing key, the value of the first (lowest) key, or the
        /// default value when the dictionary is empty.
        /// </summary>
        public static TValue TryGetFromKeyOrFirst<TValue>(jalnemex.core.collections.IReadOnlyDictionary<int, TValue> dictionary, int key)
        {
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }

            var pairs = ListPool<KeyValuePair<int, TValue>>.Allocate();
            dictionary.GetKeyValues(pairs);
            var found = false;
            var first = default(KeyValuePair<int, TValue>);
            for (var i = 0; i < pairs.Count; i++)
            {
                if (!found || pairs[i].Key < first.Key)
                {
                    first = pairs[i];
                    found = true;
                }
            }

            ListPool<KeyValuePair<int, TValue>>.Free(ref pairs);
            return first.Value;
        }
    }
}
