/*
 * Base MonoBehaviour that declares the touch events as virtual, with no logic of its own;
 * TouchHandler overrides Initialize and every event except StationaryTouch.
 */
using System;
using UnityEngine;

namespace jalnemex.strategy.scene.touch
{
	public class TouchHandlerBase : MonoBehaviour
	{
		public virtual event Action TouchEvent;

		public virtual event Action<Touch> BeganTouch;

		public virtual event Action<Touch, int> EndedTouch;

		public virtual event Action<Touch> MovedTouch;

		public virtual event Action<Touch[]> MultiTouch;

		public virtual event Action<Touch> StationaryTouch;

		public virtual void Initialize()
		{
			
		}
	}
}
