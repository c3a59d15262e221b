// Stand-in for UnityEngine.MeshRenderer: a renderer that keeps its values; nothing is drawn.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
