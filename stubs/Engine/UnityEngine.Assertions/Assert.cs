// Stand-in for UnityEngine.Assertions.Assert: a failed assertion is logged (LogType.Assert).
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition)
		{
			if (!condition)
			{
				Debug.unityLogger.Log(LogType.Assert, "Assertion failure. Value was False");
			}
		}
	}
}
