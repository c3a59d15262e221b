// Stand-in for SimpleJSON's JSON entry point (jalnemex.SimpleJSON): Parse reads a JSON text into a
// JSONNode tree; the parsing itself is handed on to LitJson.
using System.Globalization;
using LitJson;

namespace jalnemex.SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return FromJsonData(JsonMapper.ToObject(aJSON));
        }

        private static JSONNode FromJsonData(JsonData data)
        {
            if (data == null)
            {
                return new JSONData(null, JSONData.Kind.Null);
            }
            if (data.IsObject)
            {
                var node = new JSONClass();
                foreach (string key in data.Keys)
                {
                    node[key] = FromJsonData(data[key]);
                }
                return node;
            }
            if (data.IsArray)
            {
                var node = new JSONArray();
                for (int i = 0; i < data.Count; i++)
                {
                    node.Add(FromJsonData(data[i]));
                }
                return node;
            }
            if (data.IsString)
            {
                return new JSONData((string)data, JSONData.Kind.String);
            }
            if (data.IsBoolean)
            {
                return new JSONData(((bool)data) ? "true" : "false", JSONData.Kind.Bool);
            }
            if (data.IsDouble)
            {
                // A number's text is made again from the parsed value, so "1.50" reads back as
                // "1.5", where SimpleJSON's own parser keeps the text as written.
                return new JSONData(((double)data).ToString("R", CultureInfo.InvariantCulture), JSONData.Kind.Number);
            }
            if (data.IsLong)
            {
                return new JSONData(((long)data).ToString(CultureInfo.InvariantCulture), JSONData.Kind.Number);
            }
            return new JSONData(((int)data).ToString(CultureInfo.InvariantCulture), JSONData.Kind.Number);
        }
    }
}
