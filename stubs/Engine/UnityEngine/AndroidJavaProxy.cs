// Stand-in for UnityEngine.AndroidJavaProxy: a C# object implementing a Java interface; the Java side (here the
// store plugin of AndroidJavaObject) calls its methods by name, as Unity's Invoke does.
namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			GetType().GetMethod(methodName).Invoke(this, args);
			return null;
		}
	}
}
