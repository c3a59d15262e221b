// Stand-in for SimpleJSON's JSONClass: a JSON object. Reading a missing key gives a node that adds
// itself under that key once a value is set on it.
using System.Collections.Generic;
using LitJson;

namespace jalnemex.SimpleJSON
{
    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();
        private readonly List<string> _keys = new List<string>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return _dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set
            {
                if (!_dict.ContainsKey(aKey))
                {
                    _keys.Add(aKey);
                }
                _dict[aKey] = value;
            }
        }

        internal override void WriteTo(JsonWriter writer)
        {
            writer.WriteObjectStart();
            foreach (var key in _keys)
            {
                writer.WritePropertyName(key);
                _dict[key].WriteTo(writer);
            }
            writer.WriteObjectEnd();
        }
    }
}
