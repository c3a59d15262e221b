// Stand-in for UnityEngine.AndroidJavaClass: a Java class seen through the bridge (see AndroidJavaObject).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
