// Stand-in for UnityEngine.Events.UnityEvent (no argument): invokes the listeners added to it.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in Calls)
			{
				call();
			}
		}
	}
}
