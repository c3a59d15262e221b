// Stand-in for UnityEngine.AudioClip: a sound that is never played; it keeps its name and length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
