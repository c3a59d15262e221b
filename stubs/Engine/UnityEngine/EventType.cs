// Stand-in for UnityEngine.EventType: the kind of a GUI event.
namespace UnityEngine
{
	public enum EventType
	{
		KeyDown = 4,
		Ignore = 11
	}
}
