// Stand-in for UnityEngine.SystemLanguage: the language of the device (English here).
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10
	}
}
