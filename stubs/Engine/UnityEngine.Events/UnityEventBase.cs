// Stand-in for UnityEngine.Events.UnityEventBase: the listener list shared by the UnityEvent forms.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> listeners = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			listeners.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			// Only the last matching registration is removed, whereas Unity's RemoveListener
			// removes every matching one.
			int index = listeners.LastIndexOf(call);
			if (index >= 0)
			{
				listeners.RemoveAt(index);
			}
		}

		protected Delegate[] Calls
		{
			get { return listeners.ToArray(); }
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

	}
}
