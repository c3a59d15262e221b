/*
 * Moves whole lists of T to and from a stream, text, or LitJson values that are already parsed.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace Assets.Scripts.serialization.universal
{
    public interface ICollectionSerializer<T>
    {
        void Serialize(IList<T> input, Stream stream);
        void Serialize(IList<T> input, TextWriter writer);
        /// <summary>
        /// The results go into the caller's list instead of a return value.
        /// </summary>
        void Deserialize(IList<T> output, Stream stream);
        void Deserialize(IList<T> output, TextReader reader);
        void Deserialize(IList<T> output, IEnumerable<JsonData> buffer);
    }
}
