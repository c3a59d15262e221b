// Stand-in for UnityEngine.Application: paths (persistentDataPath is a folder of this machine, or the folder
// named by the GAME_PERSISTENT_PATH environment variable), platform and the log message event.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static string persistentPath;

		public static event LogCallback logMessageReceived;

		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
					if (string.IsNullOrEmpty(path))
					{
						string baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
						path = Path.Combine(string.IsNullOrEmpty(baseFolder) ? Path.GetTempPath() : baseFolder, "game-persistent");
					}
					Directory.CreateDirectory(path);
					persistentPath = path;
				}
				return persistentPath;
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
		}

		/// <summary>
		/// Always LinuxPlayer, and systemLanguage below is always English, whatever machine this
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string identifier
		{
			get { return "com.company.game"; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Does nothing here; Unity opens the URL with the system's default handler.
		/// </summary>
		public static void OpenURL(string url)
		{
		}

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		internal static void ResetApplication()
		{
			logMessageReceived = null;
			persistentPath = null;
			targetFrameRate = -1;
		}
	}
}
