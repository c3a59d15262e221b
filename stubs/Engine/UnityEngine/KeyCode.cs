// Stand-in for UnityEngine.KeyCode: the keys the code names (values as Unity's).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		KeypadPlus = 270
	}
}
