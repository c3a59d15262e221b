// Stand-in for UnityEngine.Texture2D: a blank image of a given size; LoadImage keeps the bytes.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private byte[] encoded;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			encoded = data;
			return data != null && data.Length > 0;
		}
	}
}
