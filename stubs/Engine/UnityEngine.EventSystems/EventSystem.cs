// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's event system; no pointer is ever over the UI.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected override void OnEnable()
		{
			if (current == null)
			{
				current = this;
			}
		}

		protected override void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}
}
