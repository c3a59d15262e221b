// Stand-in for UnityEngine.Sprite: art is not rebuilt, a sprite is a blank placeholder with a name (or one made
// from a texture).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture != null ? texture.name : null };
		}
	}
}
