using System.Collections.Generic;

namespace jalnemex.core.pools
{
    /// <summary>
    /// A hash set taken from a shared pool with GetInstance and given back, cleared, with Free.
    /// </summary>
    public class PooledHashSet<T> : HashSet<T>
    {
        private static readonly ObjectPool<PooledHashSet<T>> Pool = new ObjectPool<PooledHashSet<T>>(() => new PooledHashSet<T>(), 32);

        private PooledHashSet()
        {
        }

        public static PooledHashSet<T> GetInstance()
        {
            return Pool.Allocate();
        }

        public void Free()
        {
            Clear();
            Pool.Free(this);
        }
    }
}
