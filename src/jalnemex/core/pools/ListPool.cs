using System.Collections.Generic;

namespace jalnemex.core.pools
{
    /// <summary>
    /// Shared pool of lists. Allocate hands out an empty list; Free clears it, puts it back and
    /// clears the caller's reference.
    /// </summary>
    public static class ListPool<T>
    {
        public static List<T> Allocate()
        {
            return SharedPools.Default<List<T>>().AllocateAndClear();
        }

        public static void Free(ref List<T> list)
        {
            SharedPools.Default<List<T>>().ClearAndFree(list);
            list = null;
        }

        /// <summary>
        /// Also gives every item back to SharedPools.Default&lt;T&gt;() before the list is freed.
        /// </summary>
        public static void FreeRecursive(ref List<T> list)
        {
            for (var i = 0; i < list.Count; i++)
            {
                SharedPools.Free(list[i]);
            }

            Free(ref list);
        }
    }
}
