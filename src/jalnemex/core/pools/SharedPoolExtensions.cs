/*
 * Extension helpers over ObjectPool for reusable StringBuilder, Stopwatch and collection objects.
 * GetPooledObject wraps an allocation in a PooledObject. AllocateAndClear empties the object as it
 * leaves the pool. ClearAndFree empties it, trims large ones and returns it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace jalnemex.core.pools
{
    // extension methods
    /*
     * Set, Map and List should not exceed this amount.
     * List uses underlying arrays which changes its capacity by multiplying 2.
     * Trim it if even its size is below minimum amount but its capacity is above maximum.
     */
    internal static class SharedPoolExtensions
    {
        /// <summary>
        /// Capacity cap for StringBuilder and List. For sets, stacks and queues it is the pre-clear
        /// count above which TrimExcess runs. Dictionaries holding more entries than this are not
        /// returned to the pool.
        /// </summary>
        private const int Threshold = 512;

        public static PooledObject<StringBuilder>
            GetPooledObject(this ObjectPool<StringBuilder> pool)
        {
            return PooledObject<StringBuilder>.Create(pool);
        }

        public static PooledObject<Stopwatch>
            GetPooledObject(this ObjectPool<Stopwatch> pool)
        {
            return PooledObject<Stopwatch>.Create(pool);
        }

        public static PooledObject<Stack<TItem>>
            GetPooledObject<TItem>(this ObjectPool<Stack<TItem>> pool)
        {
            return PooledObject<Stack<TItem>>.Create<TItem>(pool);
        }

        public static PooledObject<Queue<TItem>>
            GetPooledObject<TItem>(this ObjectPool<Queue<TItem>> pool)
        {
            return PooledObject<Queue<TItem>>.Create<TItem>(pool);
        }

        public static PooledObject<HashSet<TItem>>
            GetPooledObject<TItem>(this ObjectPool<HashSet<TItem>> pool)
        {
            return PooledObject<HashSet<TItem>>.Create<TItem>(pool);
        }

        public static PooledObject<Dictionary<TKey, TValue>>
            GetPooledObject<TKey, TValue>(this ObjectPool<Dictionary<TKey, TValue>> pool)
        {
            return PooledObject<Dictionary<TKey, TValue>>.Create<TKey, TValue>(pool);
        }

        public static PooledObject<List<TItem>>
            GetPooledObject<TItem>(this ObjectPool<List<TItem>> pool)
        {
            return PooledObject<List<TItem>>.Create<TItem>(pool);
        }

        /// <summary>
        /// Fallback for any class type without a dedicated overload: the PooledObject is given
        /// lambdas that call the pool's Allocate and Free.
        /// </summary>
        public static PooledObject<T>
            GetPooledObject<T>(this ObjectPool<T> pool)
            where T : class
        {
            return new PooledObject<T>
            (
                pool,
                p => p.Allocate(),
                (p, o) => p.Free(o)
            );
        }

        public static StringBuilder AllocateAndClear(
            this ObjectPool<StringBuilder> pool
        )
        {
            var sb = pool.Allocate();
            // Setting Length to 0 empties the builder but keeps its buffer. Clearing at allocation
            // means an object freed without clearing still comes out empty.
            sb.Length = 0;

            return sb;
        }


        public static Stopwatch AllocateAndClear(
            this ObjectPool<Stopwatch> pool
        )
        {
            var t = pool.Allocate();
            // Reset both stops the watch and zeroes its elapsed time, so a caller has to Start it
            // again.
            t.Reset();
            return t;
        }

        public static Stack<T> AllocateAndClear<T>(
            this ObjectPool<Stack<T>> pool
        )
        {
            var set = pool.Allocate();
            set.Clear();

            return set;
        }

        public static Queue<T> AllocateAndClear<T>(
            this ObjectPool<Queue<T>> pool
        )
        {
            var set = pool.Allocate();
            set.Clear();

            return set;
        }

        public static HashSet<T> AllocateAndClear<T>(
            this ObjectPool<HashSet<T>> pool
        )
        {
            var set = pool.Allocate();
            set.Clear();

            return set;
        }

        public static Dictionary<TKey, TValue> AllocateAndClear<TKey, TValue>(
            this ObjectPool<Dictionary<TKey, TValue>> pool
        )
        {
            var dictionary = pool.Allocate();
            dictionary.Clear();

            return dictionary;
        }

        public static List<T> AllocateAndClear<T>(
            this ObjectPool<List<T>> pool
        )
        {
            var list = pool.Allocate();
            list.Clear();

            return list;
        }

        /// <summary>
        /// Clears object and places back to pool.
        /// </summary>
        public static void ClearAndFree(
            this ObjectPool<StringBuilder> pool,
            StringBuilder sb
        )
        {
            // A null argument is ignored, so callers can free an object whether or not it was ever
            // allocated.
            if (sb is null)
                return;

            sb.Length = 0;

            // A builder grown to capacity 2048 drops back to 512. This is allowed because Length
            // is already 0 and capacity cannot go below length.
            if (sb.Capacity > Threshold)
                sb.Capacity = Threshold;

            pool.Free(sb);
        }

        public static void ClearAndFree(
            this ObjectPool<Stopwatch> pool,
            Stopwatch watch
        )
        {
            if (watch is null)
                return;

            watch.Reset();

            pool.Free(watch);
        }

        public static void ClearAndFree<T>(
            this ObjectPool<HashSet<T>> pool,
            HashSet<T> set
        )
        {
            if (set is null)
                return;

            // The count is read before Clear resets it to 0. A set that held 600 items is trimmed;
            // one that held 100 keeps its capacity, however large that is.
            var count = set.Count;

            set.Clear();

            if (count > Threshold)
                set.TrimExcess();

            pool.Free(set);
        }

        public static void ClearAndFree<T>(
            this ObjectPool<Stack<T>> pool,
            Stack<T> set
        )
        {
            if (set is null)
                return;

            // Same pattern as the set overload: TrimExcess runs only when the stack held more than
            // 512 items before clearing.
            var count = set.Count;

            set.Clear();

            if (count > Threshold)
                set.TrimExcess();

            pool.Free(set);
        }

        public static void ClearAndFree<T>(
            this ObjectPool<Queue<T>> pool,
            Queue<T> set
        )
        {
            if (set is null)
                return;

            // Same pattern again: a queue that held more than 512 items is trimmed after clearing.
            var count = set.Count;

            set.Clear();

            if (count > Threshold)
                set.TrimExcess();

            pool.Free(set);
        }

        public static void ClearAndFree<TKey, TValue>(
            this ObjectPool<Dictionary<TKey, TValue>> pool,
            Dictionary<TKey, TValue> map
        )
        {
            if (map is null)
                return;

            // A map with more than 512 entries is neither cleared nor freed, so it never goes back
            // to the pool and keeps its contents.
            if (map.Count > Threshold)
                return;

            map.Clear();

            pool.Free(map);
        }

        public static void ClearAndFree<T>(
            this ObjectPool<List<T>> pool,
            List<T> list
        )
        {
            if (list is null)
                return;

            // Clear must come first, because setting Capacity below Count throws
            // ArgumentOutOfRangeException. With Count at 0, a list at capacity 1024 shrinks to
            // 512.
            list.Clear();

            if (list.Capacity > Threshold)
                list.Capacity = Threshold;

            pool.Free(list);
        }
    }
}
