using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.serialization
{
    public class IdentifiableSetModelDeserializer<T> : IDeserializer<Dictionary<int, T>, string>
        where T : IHaveID
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        /// <summary>
        /// Gets or sets the deserializer used to deserialize a string array into the T instance.
        /// </summary>
        /// <value>The deserializer.</value>
        [Inject]
        public IDeserializer<T, string[]> TDeserializer { get; set; }

        #region IDeserializer implementation

        /// <summary>
        /// Implement deserialization of the <paramref name="data" /> of SerializedType into a new instance of the T type.
        /// </summary>
        /// <param name="data">The serialized data.</param>
        /// <returns>The deserialized instance of the T type.</returns>
        public Dictionary<int, T> Deserialize(string data)
        {
            // Keyed by each item's ID.
            Dictionary<int, T> objects = new Dictionary<int, T>(IntEqualityComparer.Default);
            
            Deserialize(data, objects);
            return objects;
        }

        public void Deserialize(string data, Dictionary<int, T> instance)
        {
            var rawData = CSVFileParserService.GetRowDataListFromDataString(data, false);
            
            foreach (var row in rawData)
            {
                T value = TDeserializer.Deserialize(row);
                // Add throws on a duplicate ID, including an ID already in the passed dictionary.
                // Rows read before that point stay in the dictionary.
                instance.Add(value.ID, value);
            }
        }
        #endregion
    }
}
