// Stand-ins for UnityEngine.UI.LayoutElement and CanvasScaler: layout and scaling are not rebuilt; a layout element
// requires a RectTransform, as Unity's does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
	}

	public class CanvasScaler : UIBehaviour
	{
	}
}
