/*
 * Turns a collection of T into one CSV-style string. Each item becomes a row of fields through the
 * injected TSerializer, and CSVFileParserService joins the rows.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.serialization
{
    public class SetModelSerializer<T> : ISerializer<Dictionary<int, T>, string>
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ISerializer<T, string[]> TSerializer { get; set; }

        #region ISerializer implementation
        /// <summary>
        /// Only the dictionary's values are passed on, in its enumeration order; the int keys
        /// themselves are not handed to TSerializer.
        /// </summary>
        public string Serialize(Dictionary<int, T> instances)
        {
            List<string[]> rows = new List<string[]>();
            
            foreach (var instance in instances)
            {
                rows.Add(TSerializer.Serialize(instance.Value));
            }

            return CSVFileParserService.GetDataStringFromRowDataList(rows);
        }

        /// <summary>
        /// Produces the same output shape, with the rows in list order.
        /// </summary>
        public string Serialize(List<T> instances)
        {
            List<string[]> rows = new List<string[]>();

            foreach (var instance in instances)
            {
                rows.Add(TSerializer.Serialize(instance));
            }
            
            return CSVFileParserService.GetDataStringFromRowDataList(rows);
        }
        #endregion
    }
}
