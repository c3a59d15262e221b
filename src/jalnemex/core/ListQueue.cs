/*
 * A first-in, first-out queue stored in a linked list. Besides adding at the tail and taking from
 * the head, it can remove any item by value or by position.
 */
namespace jalnemex.core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ListQueue<T>
    {
        private LinkedList<T> _items = new LinkedList<T>();

        public ListQueue()
        {

        }

        public void Enqueue(T item)
        {
            _items.AddLast(item);
        }

        /// <summary>
        /// Takes the head item. On an empty queue First is null, so reading its Value throws a
        /// NullReferenceException instead of returning a default.
        /// </summary>
        public T Dequeue()
        {
            T val = _items.First.Value;
            _items.RemoveFirst();
            return val;
        }

        public T Peek()
        {
            return _items.First.Value;
        }

        public bool Remove(T item)
        {
            if (Count == 0) return false;

            return _items.Remove(item);
        }

        public bool RemoveAt(int index)
        {
            if (Count == 0) return false;

            return Remove(_items.Skip(index).First());
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }
    }
}
