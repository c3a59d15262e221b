/*
 * Converts typed lists to and from CSV or JSON text, with LitJson's JsonData in between. On the
 * item side sits an ISerializer or ISmartSerializer. The collection serializers turn each item
 * into a JsonData and write it as a CSV row or as a JSON array element. Reading goes the other
 * way: GetCsvJsonData or JsonMapper produce JsonData records, and the item serializer converts
 * each one back. The ICollectionSerializer extensions run these calls against in-memory strings.
 * JsonDataExtensions provides lenient typed reads of JsonData values, and most of them fall back
 * to defaults on null or mistyped input.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.core;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.serialization.universal
{
    public static class CollectionSerializerExtensions
    {
        /// <summary>
        /// Writes through a StringWriter and captures its text before disposal; the text layout
        /// depends entirely on which ICollectionSerializer is passed.
        /// </summary>
        public static string SerializeToString<T>(this ICollectionSerializer<T> serializer, IList<T> data)
        {
            string output;
            using (var writer = new StringWriter())
            {
                serializer.Serialize(data, writer);
                output = writer.ToString();
            }

            return output;
        }

        /// <summary>
        /// Always returns a new list, with items in the order the serializer reads them.
        /// </summary>
        public static IList<T> GetDataFromString<T>(this ICollectionSerializer<T> serializer, string input)
        {
            var list = new List<T>();
            GetDataFromString(serializer, input, list);

            return list;
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing it, so existing entries stay ahead of
        /// the parsed ones.
        /// </summary>
        private static void GetDataFromString<T>(this ICollectionSerializer<T> serializer, string input,
            List<T> list)
        {
            using (var reader = new StringReader(input))
            {
                serializer.Deserialize(list, reader);
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is read until enumeration starts, and the reader must stay open
        /// until enumeration finishes. The first line supplies the keys, and each later line
        /// becomes one JsonData object whose fields are all strings. Example with ',': header
        /// "id,name" and line "3,foo" yield {"id":"3","name":"foo"}.
        /// </summary>
        public static IEnumerable<JsonData> GetCsvJsonData(this TextReader reader, char delimiter = ',')
        {
            // assuming the keys are on the first line
            string line = reader.ReadLine();
            if (line == null)
            {
                // Empty input yields no records at all.
                yield break;
            }

            // Split does no quote handling, so a delimiter inside a value splits it into two
            // fields.
            string[] keys = line.Split(delimiter);

            // read the rest of the data, line by line
            while ((line = reader.ReadLine()) != null)
            {
                var data = new JsonData();
                // build a dictionary
                string[] values = line.Split(delimiter);
                // Columns are matched by position only; fields beyond the header count are
                // ignored, and each line needs at least as many fields as the header.
                for (int i = 0; i < keys.Length; i++)
                {
                    string key = keys[i];
                    string value = values[i];
                    data[key] = value;
                }

                yield return data;
            }
        }

        /// <summary>
        /// Reads the whole reader into one JsonData up front, then yields its elements lazily. With
        /// skipWrapping true the root itself must be the array; otherwise the array is taken from
        /// the root's "entries" property, matching the wrapped layout written by the JSON
        /// collection serializers below.
        /// </summary>
        public static IEnumerable<JsonData> GetJsonData(this TextReader reader, bool skipWrapping = true)
        {
            var data = JsonMapper.ToObject(reader);
            var list = skipWrapping ? data : data["entries"];
            foreach (JsonData entry in list) 
                yield return entry;
        }
    }

    /// <summary>
    /// Writes one header line of keys followed by one delimited line per item, and reads the same
    /// layout back through GetCsvJsonData; Serializer must be set before either direction is used.
    /// </summary>
    public class CsvCollectionSerializer<T> : ICollectionSerializer<T>
    {
        public CsvCollectionSerializer()
        {
            // Writing and reading both use the current Delimiter, so a file must be read with the
            // delimiter it was written with.
            Delimiter = ',';
        }
        
        public char Delimiter { get; set; }
        public ISerializer<T> Serializer { get; set; }

        /// <summary>
        /// Disposing the StreamWriter flushes it and also closes the passed stream.
        /// </summary>
        public void Serialize(IList<T> input, Stream stream)
        {
            using (var writer = new StreamWriter(stream))
            {
                Serialize(input, writer);
            }
        }

        /// <summary>
        /// The column set comes from the first item alone: its serialized keys become the header,
        /// and every later item's values are looked up by those same keys, so all items need to
        /// produce the same keys.
        /// </summary>
        public void Serialize(IList<T> input, TextWriter writer)
        {
            if (input.IsNullOrEmpty())
            {
                // A null or empty list writes nothing, not even the header line.
                return;
            }

            var first = input[0];

            var data = new JsonData();
            // The first item is serialized twice: once here to discover the keys, and again in the
            // value loop below.
            Serializer.Serialize(first, data);

            // serialize key line
            var keys = data.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                writer.Write(key);
                if (i < keys.Count - 1)
                {
                    writer.Write(Delimiter);
                }
            }

            writer.WriteLine();

            // serialize values
            for (int i = 0; i < input.Count; i++)
            {
                var value = input[i];
                // The same JsonData is reused for every item, so Clear is needed to drop the
                // previous item's fields before refilling it.
                data.Clear();
                Serializer.Serialize(value, data);


                for (int j = 0; j < keys.Count; j++)
                {
                    string key = keys[j];

                    // Each value is written through TextWriter.Write(object), that is, as its
                    // string form, with no quoting or escaping added; a value containing the
                    // delimiter or a line break will not read back as one field.
                    writer.Write(data[key]);
                    if (j < keys.Count - 1)
                    {
                        writer.Write(Delimiter);
                    }
                }

                writer.WriteLine();
            }
        }

        /// <summary>
        /// Disposing the StreamReader also closes the passed stream.
        /// </summary>
        public void Deserialize(IList<T> output, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                Deserialize(output, reader);
            }
        }

        public void Deserialize(IList<T> output, TextReader reader)
        {
            // Reading is lazy, so lines are pulled from the reader only as the loop in the
            // JsonData overload consumes records.
            Deserialize(output, CollectionSerializerExtensions.GetCsvJsonData(reader, Delimiter));
        }

        /// <summary>
        /// Appends one item per record to output, keeping anything already in it.
        /// </summary>
        public void Deserialize(IList<T> output, IEnumerable<JsonData> buffer)
        {
            foreach (JsonData data in buffer)
            {
                var deserialize = Serializer.Deserialize(data);
                output.Add(deserialize);
            }
        }
    }
    
    /// <summary>
    /// Both writes and reads a JSON array of serialized items, optionally wrapped as
    /// {"entries":[...]}. SkipWrappingObject must match on both sides, because the reader takes the
    /// array either from the root or from its "entries" property according to the same flag.
    /// </summary>
    public class JsonCollectionDeserializer<T> : ICollectionSerializer<T>
    {
        public ISerializer<T> Serializer { get; set; }
        /// <summary>
        /// False, the default, adds the "entries" wrapper; true writes and expects a bare array.
        /// </summary>
        public bool SkipWrappingObject;

        public JsonCollectionDeserializer()
        {
        }

        public void Serialize(IList<T> input, Stream stream)
        {
            // Disposing the StreamWriter also closes the passed stream.
            using (var writer = new StreamWriter(stream))
            {
                Serialize(input, writer);
            }
        }

        public void Serialize(IList<T> inputs, TextWriter writer)
        {
            // The JsonWriter writes straight into the TextWriter, so the output is not first built
            // as one large string.
            var jsonWriter = new JsonWriter(writer);
            var data = new JsonData();
            if (!SkipWrappingObject)
            {
                jsonWriter.WriteObjectStart();
                jsonWriter.WritePropertyName("entries");
            }
            jsonWriter.WriteArrayStart();
            foreach (var input in inputs)
            {
                // One JsonData instance is refilled for every item, and Clear removes the previous
                // item's fields first.
                data.Clear();
                Serializer.Serialize(input, data);
                
                // Writes the item into the open array on the same JsonWriter, so each element
                // lands between WriteArrayStart and WriteArrayEnd.
                JsonMapper.ToJson(data, jsonWriter);
            }
            jsonWriter.WriteArrayEnd();
            if (!SkipWrappingObject)
            {
                jsonWriter.WriteObjectEnd();
            }
            jsonWriter.Reset();
        }

        public void Deserialize(IList<T> output, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                Deserialize(output, reader);
            }
        }

        public void Deserialize(IList<T> output, TextReader reader)
        {
            var stream = reader;

            // The whole document is parsed into memory before any item is converted.
            var data = JsonMapper.ToObject(stream);
            // With wrapping, the root must be an object holding "entries"; without it, the root
            // itself is iterated.
            var array = SkipWrappingObject ? data : data["entries"];
            foreach (JsonData o in array)
            {
                output.Add(Serializer.Deserialize(o));
            }
        }

        /// <summary>
        /// Converts already parsed records, for example those from GetCsvJsonData or GetJsonData,
        /// and appends each result in order.
        /// </summary>
        public void Deserialize(System.Collections.Generic.IList<T> output, System.Collections.Generic.IEnumerable<LitJson.JsonData> buffer)
        {
            foreach (JsonData o in buffer)
            {
                output.Add(Serializer.Deserialize(o));
            }
        }
    }

    /// <summary>
    /// Uses the same {"entries":[...]} layout as JsonCollectionDeserializer but always wraps. On
    /// reading it hands each record, together with the output list, to an ISmartSerializer, which
    /// decides for itself what to add to the list.
    /// </summary>
    public class JsonCollectionSmartDeserializer<T> : ICollectionSerializer<T>
    {
        public ISmartSerializer<T> Serializer;

        public void Serialize(IList<T> input, Stream stream)
        {
            using (var writer = new StreamWriter(stream))
            {
                Serialize(input, writer);
            }
        }

        public void Serialize(IList<T> inputs, TextWriter writer)
        {
            var jsonWriter = new JsonWriter(writer);
            var data = new JsonData();

            jsonWriter.WriteObjectStart();
            jsonWriter.WritePropertyName("entries");
            
            jsonWriter.WriteArrayStart();
            foreach (var input in inputs)
            {
                data.Clear();
                Serializer.Serialize(input, data);
                
                JsonMapper.ToJson(data, jsonWriter);
            }
            jsonWriter.WriteArrayEnd();

            jsonWriter.WriteObjectEnd();
            
            jsonWriter.Reset();
        }

        public void Deserialize(IList<T> output, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                Deserialize(output, reader);
            }
        }

        public void Deserialize(IList<T> output, TextReader reader)
        {
            var stream = reader;

            var data = JsonMapper.ToObject(stream);
            var array = data["entries"];
            foreach (JsonData o in array)
            {
                // The serializer receives output directly, so one record may add zero, one or
                // several items; this class adds nothing itself.
                Serializer.Deserialize(o, output);
            }
        }

        public void Deserialize(System.Collections.Generic.IList<T> output, System.Collections.Generic.IEnumerable<LitJson.JsonData> buffer)
        {
            foreach (JsonData o in buffer)
            {
                Serializer.Deserialize(o, output);
            }
        }
    }

    public static class JsonDataExtensions
    {
        /// <summary>
        /// Accepts JSON ints and numeric strings; a long, a double or an unparsable string gives
        /// defaultValue. Example: "42" gives 42, while 42.5 gives defaultValue.
        /// </summary>
        public static int TryInt(this JsonData jsonData, int defaultValue=0)
        {
            if (jsonData == null)
            {
                return defaultValue;
            }
            if (jsonData.IsInt)
            {
                return (int) jsonData;
            }

            if (jsonData.IsString && int.TryParse(jsonData.ToString(), out int i))
            {
                return i;
            }

            return defaultValue;
        }

        /// <summary>
        /// Accepts JSON booleans, or strings that bool.TryParse understands such as "true" or
        /// "False" in any case; anything else gives defaultValue.
        /// </summary>
        public static bool TryBool(this JsonData jsonData, bool defaultValue = false)
        {
            if (jsonData == null)
            {
                return defaultValue;
            }
            if (jsonData.IsBoolean)
            {
                return (bool) jsonData;
            }

            if (jsonData.IsString && bool.TryParse(jsonData.ToString(), out bool i))
            {
                return i;
            }

            return defaultValue;
        }

        public static long TryLong(this JsonData jsonData, long defaultValue=0)
        {
            if (jsonData == null)
            {
                return defaultValue;
            }

            // Long is checked before int so that both widths are accepted, with a JSON int widened
            // to long.
            if (jsonData.IsLong)
            {
                return (long) jsonData;
            }

            if (jsonData.IsInt)
            {
                return (int) jsonData;
            }

            // String values are parsed here; anything else falls through to the
            // default.
            if (jsonData.IsString && long.TryParse(jsonData.ToString(), out long i))
            {
                return i;
            }

            return defaultValue;
        }

        /// <summary>
        /// Doubles are narrowed to float. Ints and strings go through their text form and
        /// float.TryParse, which follows the current culture's number format. JSON longs fall
        /// through to defaultValue.
        /// </summary>
        public static float TryFloat(this JsonData jsonData, float defaultValue=0)
        {
            if (jsonData == null)
            {
                return defaultValue;
            }

            if (jsonData.IsDouble)
            {
                return (float) (double) jsonData;
            }

            if (jsonData.IsString || jsonData.IsInt)
            {
                if (float.TryParse(jsonData.ToString(), out float f))
                {
                    return f;
                }
            }
            
            return defaultValue;
        }
        
        /// <summary>
        /// Only JSON strings produce text; a number such as 5 gives an empty string, not "5".
        /// </summary>
        public static string TryString(this JsonData jsonData)
        {
            if (jsonData == null)
            {
                return string.Empty;
            }

            if (!jsonData.IsString)
            {
                return string.Empty;
            }

            return jsonData.ToString();
        }

        /// <summary>
        /// Unlike TryFloat, JSON ints are rejected here: they return false with value 0. jsonData
        /// must not be null.
        /// </summary>
        public static bool ToFloat(JsonData jsonData, out float value)
        {
            if (jsonData.IsDouble)
            {
                var d = (double) jsonData;
                value = (float) d;
                return true;
            }
        
            if (jsonData.IsString)
            {
                return float.TryParse(jsonData.ToString(), out value);
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Expects a string such as "1.5;2" for delimiter ';'; non-string data gives defaultValue.
        /// jsonData must not be null.
        /// </summary>
        public static Vector2 TryVector2(this JsonData jsonData, char delimiter, Vector2 defaultValue)
        {
            if (!jsonData.IsString)
            {
                return defaultValue;
            }

            string s = jsonData.ToString();
            return Vector2FromString(delimiter, defaultValue, s);
        }

        /// <summary>
        /// Requires exactly two parts that both parse as floats, otherwise returns defaultValue;
        /// "1;2;3" and "1;x" both fall back.
        /// </summary>
        public static Vector2 Vector2FromString(char delimiter, Vector2 defaultValue, string s)
        {
            string[] split = s.Split(delimiter);
            if (split.Length != 2)
            {
                return defaultValue;
            }

            float x = 0;
            float y = 0;
            if (float.TryParse(split[0], out x) &&
                float.TryParse(split[1], out y))
            {
                return new Vector2(x, y);
            }

            return defaultValue;
        }

        /// <summary>
        /// Uses ';' as the separator and Vector2.zero as the fallback.
        /// </summary>
        public static Vector2 TryVector2(this JsonData jsonData)
        {
            return TryVector2(jsonData, ';', Vector2.zero);
        }
        
        /// <summary>
        /// Success is judged by the result not being zero, so a stored "0;0" reports false, just
        /// like a missing or malformed value.
        /// </summary>
        public static bool ToVector2(JsonData jsonData, out Vector2 vector2)
        {
            vector2 = TryVector2(jsonData);
            if (vector2.Equals(Vector2.zero))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A JSON array is converted element by element with TryInt. Any other value is turned into
        /// text and split. Entries that fail to parse stay 0 but keep their slot, so "4;x;7" with
        /// ';' gives [4,0,7]. Null gives an empty array.
        /// </summary>
        public static int[] TryIntArray(this JsonData jsonData, char delimiter)
        {
            if (jsonData == null)
            {
                return new int[0];
            }
            
            if (jsonData.IsArray)
            {
                var intArray = new int[jsonData.Count];
                for (int i = 0; i < jsonData.Count; i++)
                {
                    intArray[i] = TryInt(jsonData[i]);
                }

                return intArray;
            }

            string[] indices = jsonData.ToString().Split(delimiter);
            var output = new int[indices.Length];
            for (var i = 0; i < indices.Length; i++)
            {
                string index = indices[i];
                if (int.TryParse(index, out int intIndex))
                {
                    output[i] = intIndex;
                }
            }

            return output;
        }

        /// <summary>
        /// Returns null rather than an element when the input is null or lacks the key, so chained
        /// Try* calls receive null and fall back to their defaults.
        /// </summary>
        public static JsonData GetByKey(this JsonData input, string key)
        {
            if (input == null)
            {
                return null;
            }

            if (!input.Keys.Contains(key))
            {
                return null;
            }

            return input[key];
        }

        /// <summary>
        /// Decodes the packed form written by Encode: the value divided by 1000 gives X, and the
        /// last three digits give Y. Example: 12034 gives (12, 34).
        /// </summary>
        public static Coordinate TryCoordinate(this JsonData jsonData)
        {
            int raw = jsonData.TryInt();
            int x = raw / 1000;
            int y = raw % 1000;
            return new Coordinate(x, y);
        }

        /// <summary>
        /// Rounds both components and packs them as x*1000+y, so (12, 34) gives 12034. The pair
        /// reads back unchanged only while y stays within 0..999 and x is non-negative.
        /// </summary>
        public static JsonData Encode(this Coordinate coordinate)
        {
            int x = Mathf.RoundToInt(coordinate.X);
            int y = Mathf.RoundToInt(coordinate.Y);

            int encodedValue = x * 1000 + y;

            return new JsonData(encodedValue);
        }

        /// <summary>
        /// Parses the date text with DateTime.TryParse, so the current culture applies; null,
        /// non-string or unparsable input gives DateTime.MinValue.
        /// </summary>
        public static System.DateTime TryDateTime(this JsonData jsonData)
        {
            if (jsonData == null)
            {
                return System.DateTime.MinValue;
            }

            if (!jsonData.IsString)
            {
                return System.DateTime.MinValue;
            }

            string raw = jsonData.ToString();
            System.DateTime dateTime;
            if (System.DateTime.TryParse(raw, out dateTime))
            {
                return dateTime;
            }

            return System.DateTime.MinValue;
        }

        /// <summary>
        /// Takes a tick count stored as a JSON long or as a numeric string. An unparsable string
        /// becomes 0 ticks, which equals DateTime.MinValue, the same result as the other failure
        /// paths; a JSON int also gives MinValue.
        /// </summary>
        public static System.DateTime TryDateTimeFromTicks(this JsonData jsonData)
        {
            if (jsonData == null)
            {
                return System.DateTime.MinValue;
            }

            if (jsonData.IsLong)
            {
                return new System.DateTime((long) jsonData);
            }
            
            if (!jsonData.IsString)
            {
                return System.DateTime.MinValue;
            }

            long ticks = jsonData.TryLong();
            var dateTime = new System.DateTime(ticks);
            return dateTime;
        }

        /// <summary>
        /// Shared by every enum read in this class, including the lambdas in FillFlags and
        /// GetEnums.
        /// </summary>
        private static EnumParser _enumParser = new EnumParser();
        /// <summary>
        /// Reads fieldName from jsonData and maps its text to an element of T through _enumParser;
        /// a missing field or empty text gives default(T).
        /// </summary>
        public static T StringtoEnum<T>(this JsonData jsonData, string fieldName)
        {
            var dataByKey = jsonData.GetByKey(fieldName);
            if (dataByKey == null)
            {
                return default(T);
            }

            string input = dataByKey.ToString();
            if (input.IsNullOrEmpty())
            {
                return default(T);
            }

            var enumElementFromName = _enumParser.GetEnumElementFromName<T>(input);
            return enumElementFromName;
        }
        
        /// <summary>
        /// Collects the non-empty string elements first, then converts each with Enum.Parse, which
        /// is case-sensitive and throws for a name that T does not define. Non-string elements are
        /// skipped. Returns false, adding nothing, when jsonData is not an array.
        /// </summary>
        public static bool StringToEnums<T>(this JsonData jsonData, IList<T> buffer)
        {
            if (!jsonData.IsArray)
            {
                return false;
            }

            var rawList = ListPool<string>.Allocate();
            for (int i = 0; i < jsonData.Count; i++)
            {
                string s = jsonData[i].TryString();
                if(s.IsNullOrEmpty())
                {
                    continue;
                }
                rawList.Add(s);
            }

            for (int i = 0; i < rawList.Count; i++)
            {
                string s = rawList[i];
                var flags = (T)System.Enum.Parse(typeof(T), s);
                buffer.Add(flags);
            }
            ListPool<string>.Free(ref rawList);

            return true;
        }

        /// <summary>
        /// Copies the pooled results into an array of exact size before the list goes back to the
        /// pool. Non-array input gives an empty array.
        /// </summary>
        public static T[] StringToEnums<T>(this JsonData jsonData)
        {
            var list = ListPool<T>.Allocate();
            StringToEnums(jsonData, list);
            
            var output = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                var element = list[i];
                output[i] = element;
            }
            ListPool<T>.Free(ref list);
            return output;
        }

        /// <summary>
        /// Returns false for null or non-array input. Otherwise it appends every non-null item the
        /// serializer returns and returns true, even if nothing was added.
        /// </summary>
        public static bool GetList<T>(this JsonData jsonData, ISerializer<T> serializer, IList<T> buffer)
        {
            if (jsonData == null)
            {
                return false;
            }

            if (!jsonData.IsArray)
            {
                return false;
            }

            for (int i= 0;i < jsonData.Count; i++)
            {
                var item = jsonData[i];

                var deserialize = serializer.Deserialize(item);
                if (deserialize != null)
                {
                    buffer.Add(deserialize);
                }
            }

            return true;
        }

        /// <summary>
        /// Always returns a list, which is empty when the data is null or not an array.
        /// </summary>
        public static IList<T> GetList<T>(this JsonData jsonData, ISerializer<T> serializer)
        {
            var list = new List<T>();
            GetList(jsonData, serializer, list);
            return list;
        }

        /// <summary>
        /// ORs every element parsed by targetTypeParser into the flags already held, so existing
        /// bits are kept. Example: flags 1 with parsed elements 2 and 4 gives 7. The casts through
        /// object require T to be an enum whose underlying type is int.
        /// </summary>
        public static void FillFlags<T>(this JsonData jsonData, ref T flags, RowCollectionCsvParser targetTypeParser)
        {
            var buffer = ListPool<T>.Allocate();

            bool result = targetTypeParser.ParseAndConvert(jsonData, s => 
                _enumParser.GetEnumElementFromName<T>(s), buffer);
            // When ParseAndConvert returns false, flags is left exactly as it was passed in.
            if (result)
            {
                int iResult = (int)(object)flags;
                for (int i = 0; i < buffer.Count; i++)
                {
                    var status = buffer[i];
                    int iStatus = (int)(object)status;
                    iResult |= iStatus;
                }

                flags = (T) (object) iResult;
            }

            ListPool<T>.Free(ref buffer);
        }
        
        /// <summary>
        /// Combines the parsed elements the same way as the ref overload, but starting from 0, so
        /// only parsed elements end up set; a false parse gives default(T).
        /// </summary>
        public static T FillFlags<T>(this JsonData jsonData, RowCollectionCsvParser targetTypeParser)
        {
            var buffer = ListPool<T>.Allocate();
            var flags = default(T);
            
            bool result = targetTypeParser.ParseAndConvert(jsonData, s => 
                _enumParser.GetEnumElementFromName<T>(s), buffer);
            if (result)
            {
                int iResult = 0;
                for (int i = 0; i < buffer.Count; i++)
                {
                    var status = buffer[i];
                    int iStatus = (int)(object)status;
                    iResult |= iStatus;
                }

                flags = (T) (object) iResult;
            }

            ListPool<T>.Free(ref buffer);
            return flags;
        }

        /// <summary>
        /// Returns whatever elements ParseAndConvert placed into the new list.
        /// </summary>
        public static IList<T> GetEnums<T>(this JsonData jsonData, RowCollectionCsvParser targetTypeParser)
        {
            var buffer = new List<T>();

            bool result = targetTypeParser.ParseAndConvert(jsonData, s => 
                _enumParser.GetEnumElementFromName<T>(s), buffer);

            return buffer;
        }
        
        /// <summary>
        /// value is set to 0 first, so every false return leaves it at 0. Only JSON ints and
        /// numeric strings are accepted.
        /// </summary>
        public static bool TryParseInt(JsonData jsonData, out int value)
        {
            value = 0;
            
            if (jsonData == null)
            {
                return false;
            }

            if (jsonData.IsInt)
            {
                value = (int) jsonData;
                return true;
            }

            if (jsonData.IsString && int.TryParse(jsonData.ToString(), out value))
            {
                return true;
            }
            
            return false;    
        }
        
        /// <summary>
        /// Accepts JSON doubles and float-parsable strings; unlike TryFloat, a JSON int returns
        /// false with value 0.
        /// </summary>
        public static bool TryParseFloat(JsonData jsonData, out float value)
        {
            value = 0;
            if (jsonData == null)
            {
                return false;
            }

            if (jsonData.IsDouble)
            {
                value = (float) (double) jsonData;
                return true;
            }

            if (jsonData.IsString && float.TryParse(jsonData.ToString(), out value))
            {
                return true;
            }
            
            return false;
        }
    }
}
