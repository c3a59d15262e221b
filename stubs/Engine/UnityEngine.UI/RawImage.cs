// Stand-in for UnityEngine.UI.RawImage: shows a texture; the texture is kept.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}
}
