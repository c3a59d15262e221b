/*
 * Fans listener registration out to a list of dispatchers, so one handler hears events from all of
 * them. The class forwards add, remove and clear but defines no Dispatch of its own. Dispatchers
 * must be assigned before any call.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.core.ui
{
    public class UIEventDispatcherProxy<T> : IEventDispatcher<T>
    {
        public List<IEventDispatcher<T>> Dispatchers;

        public void AddListener(Action<T> handler)
        {
            for (int i = 0; i < Dispatchers.Count; i++)
            {
                var dispatcher = Dispatchers[i];
                dispatcher.AddListener(handler);
            }
        }

        public void RemoveListener(Action<T> handler)
        {
            for (int i = 0; i < Dispatchers.Count; i++)
            {
                var dispatcher = Dispatchers[i];
                dispatcher.RemoveListener(handler);
            }
        }

        public void ClearListeners()
        {
            foreach (var dispatcher in Dispatchers)
            {
                dispatcher.ClearListeners();
            }
        }
    }
}
