using System;
using System.Collections.Generic;

namespace jalnemex.core.pools
{
    /// <summary>
    /// One shared pool for each type, creating objects with new T().
    /// </summary>
    public static class SharedPools
    {
        public static ObjectPool<T> Default<T>() where T : class, new()
        {
            return DefaultPool<T>.Instance;
        }

        /// <summary>
        /// Gives item back to Default&lt;T&gt;(), for callers whose T is not constrained to class
        /// and new(). Nothing happens if that pool was never used.
        /// </summary>
        internal static void Free<T>(T item)
        {
            Delegate release;
            if (Releasers.TryGetValue(typeof(T), out release))
            {
                ((Action<T>) release)(item);
            }
        }

        private static readonly Dictionary<Type, Delegate> Releasers = new Dictionary<Type, Delegate>();

        private static class DefaultPool<T> where T : class, new()
        {
            public static readonly ObjectPool<T> Instance = Create();

            private static ObjectPool<T> Create()
            {
                var pool = new ObjectPool<T>(() => new T(), 20);
                Releasers[typeof(T)] = (Action<T>) pool.Free;
                return pool;
            }
        }
    }
}
