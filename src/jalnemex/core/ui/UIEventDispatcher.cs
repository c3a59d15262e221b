/*
 * A dispatcher backed by a plain list. Handlers run in the order they were added, and the same
 * handler may be added more than once. RemoveListener takes out only the first matching entry, and
 * null entries are skipped when dispatching.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.core.ui
{
    public class UIEventDispatcher<T> : IEventDispatcher<T>
    {
        protected List<Action<T>> Subscriptions;

        public UIEventDispatcher()
        {
            Subscriptions = new List<Action<T>>();
        }

        public void ClearListeners()
        {
            Subscriptions.Clear();
        }

        public void Dispatch(T eventData)
        {
            // Count is re-read on each pass, so a handler added during a dispatch is also called
            // in that same dispatch.
            for (var i = 0; i < Subscriptions.Count; i++)
            {
                var subscription = Subscriptions[i];
                if (subscription != null)
                {
                    subscription(eventData);
                }
            }
        }

        public void AddListener(Action<T> handler)
        {
            Subscriptions.Add(handler);
        }

        public void RemoveListener(Action<T> handler)
        {
            Subscriptions.Remove(handler);
        }
    }
}
