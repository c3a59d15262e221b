// Stand-in for SimpleJSON's JSONData: a single JSON value (number, string, true/false or null),
// kept as text.
using System.Globalization;
using LitJson;

namespace jalnemex.SimpleJSON
{
    public class JSONData : JSONNode
    {
        internal enum Kind { String, Number, Bool, Null }

        private string _data;
        private Kind _kind;

        internal JSONData(string aData, Kind aKind)
        {
            _data = aData;
            _kind = aKind;
        }

        public override string Value
        {
            get { return _data; }
            set { _data = value; _kind = Kind.String; }
        }

        public override float AsFloat
        {
            get { return base.AsFloat; }
            set { base.AsFloat = value; _kind = Kind.Number; }
        }

        internal override void WriteTo(JsonWriter writer)
        {
            switch (_kind)
            {
                case Kind.Number:
                    writer.Write(double.Parse(_data, NumberStyles.Float, CultureInfo.InvariantCulture));
                    break;
                case Kind.Bool:
                    writer.Write(_data == "true");
                    break;
                case Kind.Null:
                    writer.Write((string)null);
                    break;
                default:
                    writer.Write(_data);
                    break;
            }
        }
    }
}
