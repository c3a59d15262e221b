// Stand-in for UnityEngine.ILogger: the logger behind Debug (Debug.unityLogger); logEnabled false silences it.
namespace UnityEngine
{
	public interface ILogger
	{
		bool logEnabled { get; set; }
		void Log(LogType logType, object message);
	}
}
