// Stand-in for UnityEngine.Rendering.SortingGroup: groups renderers for sorting; nothing is drawn.
namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour
	{
	}
}
