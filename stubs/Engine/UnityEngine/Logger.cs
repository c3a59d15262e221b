// Stand-in for UnityEngine.Logger: writes messages to the console (errors, asserts and exceptions to the
// error stream) and raises Application.logMessageReceived; logEnabled false silences it.
using System;

namespace UnityEngine
{
	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;

		public void Log(LogType logType, object message)
		{
			Write(logType, message == null ? "Null" : message.ToString(), Environment.StackTrace);
		}

		internal void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
		}

		private void Write(LogType logType, string text, string stackTrace)
		{
			if (!logEnabled)
			{
				return;
			}
			if (logType == LogType.Log || logType == LogType.Warning)
			{
				Console.Out.WriteLine(logType == LogType.Warning ? "Warning: " + text : text);
			}
			else
			{
				Console.Error.WriteLine(logType + ": " + text);
				if (logType == LogType.Exception && stackTrace.Length > 0)
				{
					Console.Error.WriteLine(stackTrace);
				}
			}
			Application.RaiseLogMessage(text, stackTrace, logType);
		}
	}
}
