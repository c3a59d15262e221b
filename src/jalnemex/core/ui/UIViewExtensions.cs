/*
 * Connects a Button click to a view's dispatcher. Each click dispatches a UIEventArgs whose
 * ViewData is the view's State read at click time rather than at subscription time, tagged with
 * the given subtype and, optionally, the event type. These events are what the Subscribe
 * extensions filter on.
 */
using jalnemex.core.ui;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jalnemex.core.ui
{
    public static class UIViewExtensions
    {
        public static bool TrySubscribe<T>(this Button button, UIView<T> view, string eventSubtype)
        {
            // Returns false and adds no listener when either the button or the view is null.
            if (button == null || view == null)
            {
                return false;
            }

            button.onClick.AddListener(() =>
            {
                view.UIEventDispatcher.Dispatch(new UIEventArgs()
                {
                    ViewData = view.State,
                    EventSubtype = eventSubtype
                });
            });
            return true;
        }

        public static bool TrySubscribe<T>(this Button button, UIView<T> view, string eventSubtype, string eventType)
        {
            if (button == null || view == null)
            {
                return false;
            }

            button.onClick.AddListener(() =>
            {
                view.UIEventDispatcher.Dispatch(new UIEventArgs()
                {
                    ViewData = view.State,
                    EventSubtype = eventSubtype,
                    EventType = eventType,
                });
            });
            return true;
        }
    }
}
