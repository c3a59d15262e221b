using System.Collections.Generic;
using System.Text.RegularExpressions;
using jalnemex.core.collections;
using LitJson;

namespace jalnemex.core.serialization
{
    /// <summary>
    /// Reads the columns of a row whose names match a pattern, such as "Price (Level 3)": the
    /// pattern's first group gives the key (3) and the cell gives the value.
    /// </summary>
    public class KeyValueCsvParser
    {
        private readonly Regex _regex;

        public KeyValueCsvParser(string pattern)
        {
            _regex = new Regex(pattern);
        }

        /// <summary>
        /// Appends the matching columns to the request in column order; a column whose key or
        /// value does not parse is skipped. True when at least one entry was added.
        /// </summary>
        public bool Parse<TKey, TValue>(JsonData jsonData, Request<TKey, TValue> request)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return false;
            }

            bool added = false;
            foreach (string column in jsonData.Keys)
            {
                var match = _regex.Match(column);
                if (!match.Success)
                {
                    continue;
                }

                TKey key;
                TValue value;
                if (request.KeyParser(match.Groups[1].Value, out key) && request.ValueParser(jsonData[column], out value))
                {
                    request.Keys.Add(key);
                    request.Values.Add(value);
                    added = true;
                }
            }

            return added;
        }

        /// <summary>
        /// Parsers and result lists for one kind of key and value; Keys[i] pairs with Values[i].
        /// </summary>
        public class Request<TKey, TValue>
        {
            public delegate bool KeyParserDelegate(string input, out TKey key);

            public delegate bool ValueParserDelegate(JsonData input, out TValue value);

            public List<TKey> Keys = new List<TKey>();
            public List<TValue> Values = new List<TValue>();
            public KeyParserDelegate KeyParser;
            public ValueParserDelegate ValueParser;

            public void Clear()
            {
                Keys.Clear();
                Values.Clear();
            }

            /// <summary>
            /// A dictionary holding copies of the current keys and values.
            /// </summary>
            public ReadOnlyDictionary<TKey, TValue> ToDict(IEqualityComparer<TKey> comparer)
            {
                return new ReadOnlyDictionary<TKey, TValue>(Keys, Values, comparer, true);
            }
        }
    }
}
