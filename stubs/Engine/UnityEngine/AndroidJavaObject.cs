// Stand-in for UnityEngine.AndroidJavaObject: the bridge to Java answers as a device without the store
// would: calls do nothing and return default values (an object result is another such empty object), so no
// purchase ever goes through.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Empty<T>();
		}

		private static T Empty<T>()
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			}
			return default(T);
		}
	}
}
