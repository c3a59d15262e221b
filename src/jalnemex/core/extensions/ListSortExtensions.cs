using System.Collections.Generic;
using jalnemex.core.collections;

namespace jalnemex.core.extensions
{
    /// <summary>
    /// In-place ascending sorts of a list, keeping equal items in their order (an insertion sort,
    /// with no allocation for a comparer; the short target and path lists it gets suit it).
    /// </summary>
    public static class ListSortExtensions
    {
        public static void SmartSort<T>(this IList<T> list, IComparer<T> comparer)
        {
            for (int i = 1; i < list.Count; i++)
            {
                var item = list[i];
                int j = i - 1;
                while (j >= 0 && comparer.Compare(list[j], item) > 0)
                {
                    list[j + 1] = list[j];
                    j--;
                }
                list[j + 1] = item;
            }
        }

        /// <summary>
        /// Lower values sort first; each item's value is taken once.
        /// </summary>
        public static void SmartSort<T>(this IList<T> list, IComparableValue<T> valueGetter)
        {
            var values = new float[list.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = valueGetter.GetValue(list[i]);
            }

            for (int i = 1; i < values.Length; i++)
            {
                var item = list[i];
                var value = values[i];
                int j = i - 1;
                while (j >= 0 && values[j] > value)
                {
                    list[j + 1] = list[j];
                    values[j + 1] = values[j];
                    j--;
                }
                list[j + 1] = item;
                values[j + 1] = value;
            }
        }
    }
}
