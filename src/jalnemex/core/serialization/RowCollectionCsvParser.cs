using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

namespace jalnemex.core.serialization
{
    /// <summary>
    /// Collects the cells of a row whose column names match a pattern, such as "TargetType1",
    /// "TargetType2", in column order.
    /// </summary>
    public class RowCollectionCsvParser
    {
        private readonly Regex _regex;

        public RowCollectionCsvParser(string pattern)
        {
            _regex = new Regex(pattern);
        }

        /// <summary>
        /// Appends the non-empty matching cells. True when at least one was added.
        /// </summary>
        public bool Parse(JsonData jsonData, IList<string> buffer)
        {
            return ParseAndConvert(jsonData, s => s, buffer);
        }

        /// <summary>
        /// Appends the matching cells that hold an integer. True when at least one was added.
        /// </summary>
        public bool Parse(JsonData jsonData, IList<int> buffer)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return false;
            }

            bool added = false;
            foreach (string column in jsonData.Keys)
            {
                int value;
                if (_regex.IsMatch(column) && int.TryParse(jsonData[column]?.ToString(), out value))
                {
                    buffer.Add(value);
                    added = true;
                }
            }

            return added;
        }

        /// <summary>
        /// Appends each non-empty matching cell converted by convert. True when at least one was
        /// added.
        /// </summary>
        public bool ParseAndConvert<T>(JsonData jsonData, Func<string, T> convert, IList<T> buffer)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return false;
            }

            bool added = false;
            foreach (string column in jsonData.Keys)
            {
                if (!_regex.IsMatch(column))
                {
                    continue;
                }

                string cell = jsonData[column]?.ToString();
                if (string.IsNullOrEmpty(cell))
                {
                    continue;
                }

                buffer.Add(convert(cell));
                added = true;
            }

            return added;
        }
    }
}
