/*
 * Adds filtered subscriptions to a UI event dispatcher. Each overload registers one anonymous
 * listener that checks the event subtype, optionally the event type, and, in the generic
 * overloads, that ViewData is a T before calling the action. The listener is a lambda created
 * inside the method, so callers hold no reference to pass to RemoveListener; only ClearListeners
 * drops it. Every overload returns true.
 */
using System;

namespace jalnemex.core.ui
{
    public static class EventDispatcherExtensions
    {
        /// <summary>
        /// A null ViewData fails the `is T` test, so events without data never reach a generic
        /// subscriber.
        /// </summary>
        public static bool Subscribe<T>(this IEventDispatcher<UIEventArgs> uiDispatcher, string eventSubtype,
            Action<T> action)
        {
            uiDispatcher.AddListener(args =>
            {
                if (!(args.ViewData is T))
                {
                    return;
                }

                // Plain string equality is used, so the subtype match is exact and case-sensitive.
                if (args.EventSubtype != eventSubtype)
                {
                    return;
                }

                var viewData = (T) args.ViewData;
                // A null action is accepted at subscription time; the listener is still added but
                // never calls anything.
                if (action != null)
                {
                    action(viewData);
                }
            });
            return true;
        }


        public static bool Subscribe<T>(this IEventDispatcher<UIEventArgs> uiDispatcher, string eventSubtype, string eventType,
            Action<T> action)
        {
            uiDispatcher.AddListener(args =>
            {
                if (!(args.ViewData is T))
                {
                    return;
                }

                if (args.EventSubtype != eventSubtype)
                {
                    return;
                }

                if (args.EventType != eventType)
                {
                    return;
                }

                var viewData = (T) args.ViewData;
                if (action != null)
                {
                    action(viewData);
                }
            });
            return true;
        }

        /// <summary>
        /// This overload has no ViewData check, so it fires for any payload whose subtype and type
        /// both match.
        /// </summary>
        public static bool Subscribe(this IEventDispatcher<UIEventArgs> uiDispatcher, string eventSubtype,
    string eventType, Action action)
        {
            uiDispatcher.AddListener(args =>
            {
           

                if (args.EventSubtype != eventSubtype)
                {
                    return;
                }

                if (args.EventType != eventType)
                {
                    return;
                }

           
                if (action != null)
                {
                    action();
                }
            });
            return true;
        }
        
        /// <summary>
        /// Matches on the subtype alone, so it fires for every event type and payload carrying that
        /// subtype.
        /// </summary>
        public static bool Subscribe(this IEventDispatcher<UIEventArgs> uiDispatcher, string eventSubtype,
            Action action)
        {
            uiDispatcher.AddListener(args =>
            {
               

                if (args.EventSubtype != eventSubtype)
                {
                    return;
                }

           
                if (action != null)
                {
                    action();
                }
            });
            return true;
        }
    }
}
