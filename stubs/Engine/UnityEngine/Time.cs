// Stand-in for UnityEngine.Time: the frame clock, advanced by EngineLoop.Frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			// smoothDeltaTime is simply this frame's deltaTime in this stub, while Unity averages
			// it over recent frames.
			smoothDeltaTime = deltaTime;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void ResetTime()
		{
			time = deltaTime = unscaledDeltaTime = smoothDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
