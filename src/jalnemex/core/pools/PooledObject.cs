/*
 * Holds an object taken from an ObjectPool so that a using block gives it back. The constructor
 * calls the allocator straight away, and Dispose calls the releaser once and then nulls the field,
 * so a second Dispose does nothing. The Create overloads tie each supported type to
 * AllocateAndClear and ClearAndFree. Because this is a struct, each copy has its own field, so
 * only one copy of a live instance should be disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace jalnemex.core.pools
{
    /// <summary>
    /// Holds one object taken from a pool and gives it back on Dispose, for use in a using block.
    /// The Create methods take it cleared and clear it again when it goes back.
    /// </summary>
    public struct PooledObject<T> : IDisposable where T : class
    {
        private readonly Action<ObjectPool<T>, T> _releaser;
        private readonly ObjectPool<T> _pool;
        /// <summary>
        /// Not readonly, because Dispose clears it.
        /// </summary>
        private T _pooledObject;

        public PooledObject(ObjectPool<T> pool, Func<ObjectPool<T>, T> allocator, Action<ObjectPool<T>, T> releaser)
        {
            _pool = pool;
            _pooledObject = allocator(pool);
            _releaser = releaser;
        }

        public T Object
        {
            get { return _pooledObject; }
        }

        public void Dispose()
        {
            if (_pooledObject != null)
            {
                _releaser(_pool, _pooledObject);
                // Cleared so that a repeated Dispose on this copy does not release the object a
                // second time.
                _pooledObject = null;
            }
        }

        /// <summary>
        /// The builder is cleared when taken and again when returned, so no text carries over from
        /// one user to the next.
        /// </summary>
        public static PooledObject<StringBuilder> Create(ObjectPool<StringBuilder> pool)
        {
            return new PooledObject<StringBuilder>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }

        public static PooledObject<Stopwatch> Create(ObjectPool<Stopwatch> pool)
        {
            return new PooledObject<Stopwatch>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }

        public static PooledObject<Stack<TItem>> Create<TItem>(ObjectPool<Stack<TItem>> pool)
        {
            return new PooledObject<Stack<TItem>>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }

        public static PooledObject<Queue<TItem>> Create<TItem>(ObjectPool<Queue<TItem>> pool)
        {
            return new PooledObject<Queue<TItem>>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }

        public static PooledObject<HashSet<TItem>> Create<TItem>(ObjectPool<HashSet<TItem>> pool)
        {
            return new PooledObject<HashSet<TItem>>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }

        public static PooledObject<Dictionary<TKey, TValue>> Create<TKey, TValue>(ObjectPool<Dictionary<TKey, TValue>> pool)
        {
            return new PooledObject<Dictionary<TKey, TValue>>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }

        public static PooledObject<List<TItem>> Create<TItem>(ObjectPool<List<TItem>> pool)
        {
            return new PooledObject<List<TItem>>(pool, p => p.AllocateAndClear(), (p, o) => p.ClearAndFree(o));
        }
    }
}
