// Stand-in for UnityEngine.Debug: logging to the console through Debug.unityLogger; drawing calls do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static readonly Logger logger = new Logger();

		public static ILogger unityLogger
		{
			get { return logger; }
		}

		public static void Log(object message)
		{
			logger.Log(LogType.Log, message);
		}

		/// <summary>
		/// The context object is dropped; in Unity it links the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context)
		{
			logger.Log(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			logger.Log(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			logger.Log(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			logger.Log(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			logger.Log(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			logger.LogException(exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		internal static void ResetLogger()
		{
			logger.logEnabled = true;
		}
	}
}
