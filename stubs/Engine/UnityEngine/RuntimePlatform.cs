// Stand-in for UnityEngine.RuntimePlatform: the platform the player runs on (this one is LinuxPlayer).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
		LinuxPlayer = 13
	}
}
