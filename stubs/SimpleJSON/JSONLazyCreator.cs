// Stand-in for SimpleJSON's JSONLazyCreator: what a missing key reads as. It reads as empty (a
// float 0); setting a value on it adds that value to the object it was read from.
using LitJson;

namespace jalnemex.SimpleJSON
{
    internal class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode _parent;
        private readonly string _key;

        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            _parent = aParent;
            _key = aKey;
        }

        public override float AsFloat
        {
            get { return 0f; }
            set
            {
                var data = new JSONData(null, JSONData.Kind.Number);
                data.AsFloat = value;
                Set(data);
            }
        }

        public override string Value
        {
            get { return ""; }
            set { Set(new JSONData(value, JSONData.Kind.String)); }
        }

        private void Set(JSONNode aVal)
        {
            if (_parent != null)
            {
                _parent[_key] = aVal;
            }
        }

        internal override void WriteTo(JsonWriter writer)
        {
            writer.Write((string)null);
        }
    }
}
