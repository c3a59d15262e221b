// Stand-in for UnityEngine.QualitySettings: keeps the values set on it.
namespace UnityEngine
{
	public static class QualitySettings
	{
		private static int level = 2;

		public static int vSyncCount { get; set; } = 1;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}
	}
}
