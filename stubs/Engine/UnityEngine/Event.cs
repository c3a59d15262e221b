// Stand-in for UnityEngine.Event: the GUI event being processed in OnGUI (never called here; no input).
namespace UnityEngine
{
	public class Event
	{
		private static readonly Event none = new Event();

		public static Event current
		{
			get { return none; }
		}

		public EventType type { get; set; } = EventType.Ignore;
		public KeyCode keyCode { get; set; }
		public bool control { get; set; }
	}
}
