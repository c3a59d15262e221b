/*
 * Keeps keys and values in two parallel arrays that never change after construction. Every lookup
 * goes through IndexOf, which uses the optional position map if there is one and otherwise scans
 * the keys with the comparer. The Get methods append items to the caller's buffer.
 */
using System.Collections.Generic;

namespace jalnemex.core.collections
{
    /// <summary>
    /// Pairs keys[i] with values[i]. Both lists are copied, so the caller may reuse them. With
    /// reverseMapping a key-to-position map is built for the lookups; without it keys are scanned.
    /// When a key repeats, its first pair counts.
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
        private readonly TKey[] _keys;
        private readonly TValue[] _values;
        private readonly IEqualityComparer<TKey> _comparer;
        private readonly Dictionary<TKey, int> _positions;

        public ReadOnlyDictionary(IList<TKey> keys, IList<TValue> values, IEqualityComparer<TKey> comparer = null, bool reverseMapping = false)
        {
            _comparer = comparer ?? EqualityComparer<TKey>.Default;
            _keys = new TKey[keys.Count];
            // Both arrays are sized by keys.Count: any values past that count are ignored, and a
            // values list shorter than keys makes the copy loop below throw.
            _values = new TValue[keys.Count];
            keys.CopyTo(_keys, 0);
            for (var i = 0; i < _values.Length; i++)
            {
                _values[i] = values[i];
            }

            if (reverseMapping)
            {
                // The map uses the same comparer as the linear scan, so both lookup paths agree on
                // which keys are equal.
                _positions = new Dictionary<TKey, int>(_comparer);
                for (var i = 0; i < _keys.Length; i++)
                {
                    // A repeated key is skipped, so its first position wins, just as the scan
                    // returns its first match; Dictionary.Add would throw on the duplicate
                    // otherwise.
                    if (!_positions.ContainsKey(_keys[i]))
                    {
                        _positions.Add(_keys[i], i);
                    }
                }
            }
        }

        public int Count
        {
            get { return _keys.Length; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a missing key.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                var position = IndexOf(key);
                if (position < 0)
                {
                    throw new KeyNotFoundException(key.ToString());
                }

                return _values[position];
            }
        }

        /// <summary>
        /// Appends to the buffer without clearing it first, and returns whether there was anything
        /// to add.
        /// </summary>
        public bool GetKeys(IList<TKey> buffer)
        {
            for (var i = 0; i < _keys.Length; i++)
            {
                buffer.Add(_keys[i]);
            }

            return _keys.Length > 0;
        }

        public bool GetValues(IList<TValue> buffer)
        {
            for (var i = 0; i < _values.Length; i++)
            {
                buffer.Add(_values[i]);
            }

            return _values.Length > 0;
        }

        public bool GetKeyValues(IList<KeyValuePair<TKey, TValue>> buffer)
        {
            for (var i = 0; i < _keys.Length; i++)
            {
                buffer.Add(new KeyValuePair<TKey, TValue>(_keys[i], _values[i]));
            }

            return _keys.Length > 0;
        }

        public bool ContainsKey(TKey key)
        {
            return IndexOf(key) >= 0;
        }

        /// <summary>
        /// Returns the position of the first equal key, or -1 if there is none. For example, with
        /// keys [a, b, a] and no map, looking up a returns 0.
        /// </summary>
        private int IndexOf(TKey key)
        {
            if (_positions != null)
            {
                int position;
                return _positions.TryGetValue(key, out position) ? position : -1;
            }

            for (var i = 0; i < _keys.Length; i++)
            {
                if (_comparer.Equals(_keys[i], key))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
