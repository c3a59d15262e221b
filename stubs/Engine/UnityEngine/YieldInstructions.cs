// Stand-ins for the values a coroutine yields: YieldInstruction and WaitForSeconds (scaled time). EngineLoop
// reads them; null or any other value waits a frame, an IEnumerator runs nested, a Coroutine or an
// AsyncOperation is waited for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
