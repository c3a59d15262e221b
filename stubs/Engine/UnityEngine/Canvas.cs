// Stand-in for UnityEngine.Canvas: the root of a UI; it keeps its sorting settings, nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
	}
}
