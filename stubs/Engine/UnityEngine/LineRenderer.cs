// Stand-in for UnityEngine.LineRenderer: keeps its points (two to begin with, as Unity); nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		private readonly Vector3[] points = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			points[index] = position;
		}
	}
}
