// Stand-ins for UnityEngine.UI.Graphic and MaskableGraphic: a drawn UI element; drawing is not rebuilt, the values are kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public virtual bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
