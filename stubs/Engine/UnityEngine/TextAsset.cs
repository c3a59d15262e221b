// Stand-in for UnityEngine.TextAsset: the text (and bytes) of a data file loaded through Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string textValue;
		private readonly byte[] bytesValue;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			textValue = text ?? string.Empty;
			bytesValue = Encoding.UTF8.GetBytes(textValue);
		}

		internal TextAsset(string name, string text, byte[] bytes)
		{
			this.name = name;
			textValue = text;
			bytesValue = bytes;
		}

		public string text
		{
			get { return textValue; }
		}

		public byte[] bytes
		{
			get { return bytesValue; }
		}

		public override string ToString()
		{
			return textValue;
		}
	}
}
