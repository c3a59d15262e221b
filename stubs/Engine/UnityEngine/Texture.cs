// Stand-in for UnityEngine.Texture: an image that is not drawn; it keeps its size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
