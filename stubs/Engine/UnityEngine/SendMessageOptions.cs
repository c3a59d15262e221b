// Stand-in for UnityEngine.SendMessageOptions: whether SendMessage requires a receiver.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
