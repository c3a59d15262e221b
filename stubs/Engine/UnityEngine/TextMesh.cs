// Stand-in for UnityEngine.TextMesh: keeps its text and look; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
