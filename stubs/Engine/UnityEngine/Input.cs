// Stand-in for UnityEngine.Input: a device with no mouse buttons and no keys pressed, whose touches are
// those the host hands in for the next frame (Input.Touch), as a device's screen reports them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly List<Touch> frameTouches = new List<Touch>();

		public static int touchCount
		{
			get { return frameTouches.Count; }
		}

		public static Touch[] touches
		{
			get { return frameTouches.ToArray(); }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= frameTouches.Count)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return frameTouches[index];
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		// Host hook: the touches of the next frame (a finger down, moved or up at a screen point);
		// EngineLoop.Frame clears them once that frame has run.
		public static void Touch(params Touch[] frame)
		{
			frameTouches.AddRange(frame);
		}

		internal static void EndFrame()
		{
			frameTouches.Clear();
		}
	}
}
