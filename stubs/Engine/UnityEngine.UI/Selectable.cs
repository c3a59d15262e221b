// Stand-in for UnityEngine.UI.Selectable: the base of the interactive UI components.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public virtual bool IsInteractable()
		{
			return interactable;
		}
	}
}
