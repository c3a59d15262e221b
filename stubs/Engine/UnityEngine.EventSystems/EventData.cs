// Stand-ins for UnityEngine.EventSystems.BaseEventData and PointerEventData: the data of an input event.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }

		public Vector2 pressPosition { get; set; }

		public Vector2 delta { get; set; }
	}
}
