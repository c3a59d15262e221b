// Stand-in for SimpleJSON's JSONArray: a JSON array; read as floats through AsFloatArray.
using System.Collections.Generic;
using LitJson;

namespace jalnemex.SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public void Add(JSONNode aItem)
        {
            _list.Add(aItem);
        }

        public override float[] AsFloatArray
        {
            get
            {
                var result = new float[_list.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = _list[i].AsFloat;
                }
                return result;
            }
        }

        internal override void WriteTo(JsonWriter writer)
        {
            writer.WriteArrayStart();
            foreach (var item in _list)
            {
                item.WriteTo(writer);
            }
            writer.WriteArrayEnd();
        }
    }
}
