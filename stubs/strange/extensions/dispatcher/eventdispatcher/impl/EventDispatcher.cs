// Stand-in for StrangeIoC's EventDispatcher: on Dispatch, tells its triggerables (a context's command binder)
// and calls the listeners of the event key.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	public class EventDispatcher : IEventDispatcher, ITriggerProvider, ITriggerable
	{
		private readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();
		private readonly List<ITriggerable> triggerables = new List<ITriggerable>();

		public int Triggerables
		{
			get { return triggerables.Count; }
		}

		public void AddListener(object evt, EventCallback callback)
		{
			Add(evt, callback);
		}

		public void AddListener(object evt, EmptyCallback callback)
		{
			Add(evt, callback);
		}

		public void RemoveListener(object evt, EventCallback callback)
		{
			Remove(evt, callback);
		}

		public void RemoveListener(object evt, EmptyCallback callback)
		{
			Remove(evt, callback);
		}

		public void Dispatch(object eventType)
		{
			Dispatch(eventType, null);
		}

		public void Dispatch(object eventType, object data)
		{
			var evt = data as IEvent ?? new TmEvent(eventType, this, data);
			foreach (var triggerable in triggerables.ToArray())
			{
				triggerable.Trigger(eventType, evt);
			}
			List<Delegate> callbacks;
			if (listeners.TryGetValue(eventType, out callbacks))
			{
				foreach (var callback in callbacks.ToArray())
				{
					if (callback is EventCallback)
					{
						((EventCallback)callback)(evt);
					}
					else
					{
						((EmptyCallback)callback)();
					}
				}
			}
		}

		public void AddTriggerable(ITriggerable target)
		{
			if (target != null && !triggerables.Contains(target))
			{
				triggerables.Add(target);
			}
		}

		public void RemoveTriggerable(ITriggerable target)
		{
			triggerables.Remove(target);
		}

		public bool Trigger<T>(object data)
		{
			return Trigger(typeof(T), data);
		}

		public bool Trigger(object key, object data)
		{
			// The stub dispatches every time, whatever the data. StrangeIoC's EventDispatcher
			// dispatches here only when the data is an event whose target is some other
			// dispatcher, so an event it sent itself is not sent again.
			Dispatch(key, data);
			return true;
		}

		private void Add(object evt, Delegate callback)
		{
			List<Delegate> callbacks;
			if (!listeners.TryGetValue(evt, out callbacks))
			{
				callbacks = new List<Delegate>();
				listeners[evt] = callbacks;
			}
			if (!callbacks.Contains(callback))
			{
				callbacks.Add(callback);
			}
		}

		private void Remove(object evt, Delegate callback)
		{
			List<Delegate> callbacks;
			if (listeners.TryGetValue(evt, out callbacks))
			{
				callbacks.Remove(callback);
			}
		}
	}
}
