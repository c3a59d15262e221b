using System.Collections.Generic;

namespace jalnemex.core.extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under the key, or the type's default value when the key is missing.
        /// </summary>
        public static TValue TryGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGet(key, default(TValue));
        }

        /// <summary>
        /// The value under the key, or defaultValue when the key is missing.
        /// </summary>
        public static TValue TryGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
