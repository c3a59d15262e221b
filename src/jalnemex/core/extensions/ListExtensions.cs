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
    }
}
