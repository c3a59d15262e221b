// Stand-ins for UnityEngine.UI.LayoutElement and CanvasScaler: layout and scaling are not rebuilt.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
	}

	public class CanvasScaler : UIBehaviour
	{
	}
}
