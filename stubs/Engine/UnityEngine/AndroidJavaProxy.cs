// Stand-in for UnityEngine.AndroidJavaProxy: a C# object implementing a Java interface; Java never calls it here.
namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}
	}
}
