// Stand-in for UnityEngine.Events.UnityEvent<T0>: invokes the listeners added to it with the argument.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls)
			{
				call(arg0);
			}
		}
	}
}
