using System;
using System.Collections.Generic;

namespace jalnemex.core.extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Empties the list, or creates it when it is null, so a reused (pooled) holder starts empty.
        /// </summary>
        public static void ClearOrNew<T>(ref List<T> list)
        {
            if (list == null)
            {
                list = new List<T>();
            }
            else
            {
                list.Clear();
            }
        }

        /// <summary>
        /// A random item of the list, or defaultValue when the list is null or empty.
        /// </summary>
        public static T GetRandom<T>(this IList<T> list, T defaultValue = default(T))
        {
            if (list == null || list.Count == 0)
            {
                return defaultValue;
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// The last item of the list, or defaultValue when the list is null or empty.
        /// </summary>
        public static T GetLast<T>(this IList<T> list, T defaultValue = default(T))
        {
            if (list == null || list.Count == 0)
            {
                return defaultValue;
            }
            return list[list.Count - 1];
        }

        /// <summary>
        /// Appends every item to the list, as List.AddRange does for any IList.
        /// </summary>
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                list.Add(item);
            }
        }


        /// <summary>
        /// Removes every item that matches; returns how many were removed.
        /// </summary>
        public static int Remove<T>(this List<T> list, Predicate<T> match)
        {
            return list.RemoveAll(match);
        }
    }
}
