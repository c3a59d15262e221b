// Stand-in for UnityEngine.AndroidJavaObject: the bridge to Java answers as a device without the store
// would: calls return default values (an object result is another such empty object), and the store plugin
// reports each purchase asked of it (purchase, purchaseConsumable) as a billing error to the callbacks
// subscribed to it (subscribe), so no purchase ever goes through.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Google Play Billing's BILLING_UNAVAILABLE response code.
		private const int BillingUnavailable = 3;

		private readonly string className;
		private readonly List<AndroidJavaProxy> subscribed = new List<AndroidJavaProxy>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Answer(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Answer(methodName, args);
			return Empty<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Empty<T>();
		}

		private void Answer(string methodName, object[] args)
		{
			if (methodName == "subscribe" && args.Length == 1 && args[0] is AndroidJavaProxy proxy)
			{
				subscribed.Add(proxy);
			}
			else if (methodName == "purchase" || methodName == "purchaseConsumable")
			{
				foreach (var callbacks in subscribed.ToArray())
				{
					callbacks.Invoke("onBillingError", new object[] { BillingUnavailable });
				}
			}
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
