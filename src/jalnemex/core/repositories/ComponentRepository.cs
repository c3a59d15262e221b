using System;
using System.Collections.Generic;

namespace jalnemex.core.repositories
{
    /// <summary>
    /// Keeps entries in insertion order, indexed by id and by the owner key that func reads from
    /// each entry. An entry added with ID 0 is given the next free id.
    /// </summary>
    public class ComponentRepository<TValue, TKey> : IComponentRepository<TValue, TKey>
        where TValue : class, IHaveID
    {
        private readonly Func<TValue, TKey> _func;
        private readonly List<TValue> _items = new List<TValue>();
        private readonly Dictionary<int, TValue> _byID = new Dictionary<int, TValue>();
        private readonly Dictionary<TKey, TValue> _byOwner;
        private int _lastID;

        public ComponentRepository(Func<TValue, TKey> func, IEqualityComparer<TKey> comparer = null)
        {
            _func = func;
            _byOwner = new Dictionary<TKey, TValue>(comparer ?? EqualityComparer<TKey>.Default);
        }

        public TValue this[int index]
        {
            get { return _items[index]; }
        }

        public TValue GetByID(int ID)
        {
            TValue value;
            _byID.TryGetValue(ID, out value);
            return value;
        }

        public bool Exists(int ID)
        {
            return _byID.ContainsKey(ID);
        }

        public int Count()
        {
            return _items.Count;
        }

        public IEnumerable<TValue> Items()
        {
            return _items;
        }

        /// <summary>
        /// Returns false, and adds nothing, when the owner key or the id is already taken.
        /// </summary>
        public bool Add(TValue entry)
        {
            var key = _func(entry);
            if (_byOwner.ContainsKey(key) || (entry.ID != 0 && _byID.ContainsKey(entry.ID)))
            {
                return false;
            }

            if (entry.ID == 0)
            {
                entry.ID = _lastID + 1;
            }

            if (entry.ID > _lastID)
            {
                _lastID = entry.ID;
            }

            _items.Add(entry);
            _byID.Add(entry.ID, entry);
            _byOwner.Add(key, entry);
            return true;
        }

        public bool Remove(TValue entry)
        {
            return entry != null && Remove(entry.ID);
        }

        public bool Remove(int ID)
        {
            TValue entry;
            if (!_byID.TryGetValue(ID, out entry))
            {
                return false;
            }

            _items.Remove(entry);
            _byID.Remove(ID);
            _byOwner.Remove(_func(entry));
            return true;
        }

        public void Clear()
        {
            _items.Clear();
            _byID.Clear();
            _byOwner.Clear();
            _lastID = 0;
        }

        public TValue GetByOwner(TKey key)
        {
            TValue value;
            _byOwner.TryGetValue(key, out value);
            return value;
        }

        public bool ExistsByOwner(TKey key)
        {
            return _byOwner.ContainsKey(key);
        }

        public void GetKeys(IList<TKey> buffer)
        {
            for (var i = 0; i < _items.Count; i++)
            {
                buffer.Add(_func(_items[i]));
            }
        }

        public void GetValues(IList<TValue> buffer)
        {
            for (var i = 0; i < _items.Count; i++)
            {
                buffer.Add(_items[i]);
            }
        }

        /// <summary>
        /// Puts value in the place of the entry with the same owner key, and the value takes over
        /// that entry's id. A value whose key is not stored yet is added.
        /// </summary>
        public bool Update(TValue value)
        {
            var key = _func(value);
            TValue old;
            if (!_byOwner.TryGetValue(key, out old))
            {
                return Add(value);
            }

            value.ID = old.ID;
            _items[_items.IndexOf(old)] = value;
            _byID[value.ID] = value;
            _byOwner[key] = value;
            return true;
        }
    }
}
