/*
 * Defines a CLICK event name, plus an args struct that carries the view data, the event type and a
 * subtype.
 */
using UnityEngine;

namespace jalnemex.core.ui
{
    public static class UIEvents
	{
		public const string CLICK = "CLICK";

	}

	public struct UIEventArgs
	{
		public object ViewData;
		public string	EventType;
		public string EventSubtype;			
	}
}
