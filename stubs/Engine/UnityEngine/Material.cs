// Stand-in for UnityEngine.Material: keeps the values set on it; nothing is rendered.
namespace UnityEngine
{
	public class Material : Object
	{
		internal Material()
		{
		}

		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
	}
}
