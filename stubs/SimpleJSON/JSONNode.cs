// Stand-in for SimpleJSON's JSONNode: a node of a parsed or built JSON tree, read and written by
// key and as a float (or an array of floats); ToString gives the JSON text.
using System.Globalization;
using System.Text;
using LitJson;

namespace jalnemex.SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// Only an object has keys; on any other node a key reads as a missing node.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(null, aKey); }
            set { }
        }

        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        /// <summary>
        /// A value that is not a number reads as 0.
        /// </summary>
        public virtual float AsFloat
        {
            get
            {
                float v;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Only an array has items; any other node reads as an empty array.
        /// </summary>
        public virtual float[] AsFloatArray
        {
            get { return new float[0]; }
        }

        internal abstract void WriteTo(JsonWriter writer);

        public override string ToString()
        {
            var builder = new StringBuilder();
            WriteTo(new JsonWriter(builder));
            return builder.ToString();
        }
    }
}
