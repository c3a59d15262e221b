/*
 * Checks whether a value is null or empty, for any sequence and for the project's read-only
 * dictionary.
 */
using System.Collections.Generic;
using System.Linq;

namespace jalnemex.core.extensions
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            // Any() stops at the first element, so a long or lazy sequence is not walked to the
            // end.
            return collection == null || !collection.Any();
        }

        public static bool IsNullOrEmpty<TKey, TValue>(this jalnemex.core.collections.IReadOnlyDictionary<TKey, TValue> dictionary)
        {
            return dictionary == null || dictionary.Count == 0;
        }
    }
}
