using System;
using System.Threading;

namespace jalnemex.core.pools
{
    /// <summary>
    /// Keeps up to size freed objects for reuse and creates new ones with the factory when none is
    /// kept. Objects freed while the pool is full are dropped. Allocate does not reset what it hands
    /// out.
    /// </summary>
    public class ObjectPool<T> where T : class
    {
        private readonly Func<T> _factory;
        private readonly T[] _items;
        private T _firstItem;

        public ObjectPool(Func<T> factory) : this(factory, Environment.ProcessorCount * 2)
        {
        }

        public ObjectPool(Func<T> factory, int size)
        {
            _factory = factory;
            _items = new T[size - 1];
        }

        public T Allocate()
        {
            var item = _firstItem;
            if (item == null || item != Interlocked.CompareExchange(ref _firstItem, null, item))
            {
                item = AllocateSlow();
            }

            return item;
        }

        public void Free(T obj)
        {
            if (_firstItem == null)
            {
                _firstItem = obj;
                return;
            }

            for (var i = 0; i < _items.Length; i++)
            {
                if (_items[i] == null)
                {
                    _items[i] = obj;
                    return;
                }
            }
        }

        /// <summary>
        /// Frees obj and clears the caller's reference to it.
        /// </summary>
        public void Free(ref T obj)
        {
            Free(obj);
            obj = null;
        }

        private T AllocateSlow()
        {
            for (var i = 0; i < _items.Length; i++)
            {
                var item = _items[i];
                if (item != null && item == Interlocked.CompareExchange(ref _items[i], null, item))
                {
                    return item;
                }
            }

            return _factory();
        }
    }
}
