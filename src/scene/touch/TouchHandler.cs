/*
 * Reads Unity touch input each frame and raises C# events from it, skipping touches that began
 * over UI. Whether the first touch began over a UI element is decided on its Began frame and kept
 * for its later frames. With two or more touches it rounds every position and raises only
 * MultiTouch. With one touch it rounds the position and raises BeganTouch, MovedTouch or
 * EndedTouch by phase.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.touch
{
	public class TouchHandler : TouchHandlerBase
	{
		[SerializeField]
		private bool isPointerOverGameObject;

		[SerializeField]
		private bool wasPointerOverGameObject;

		private Touch touch;

		private Touch[] touches;

		private Vector2 position;

		private const int MAX_TOUCH_COUNT = 8;


		public override event Action TouchEvent;

		public override event Action<Touch> BeganTouch;

		public override event Action<Touch, int> EndedTouch;

		public override event Action<Touch> MovedTouch;
		public override event Action<Touch[]> MultiTouch;

		public override void Initialize()
		{
			// Must run before the first multi-touch frame, since touches is only allocated here;
			// the array holds at most MAX_TOUCH_COUNT entries.
			this.touches = new Touch[MAX_TOUCH_COUNT];
		}
		
		// Update is called once per frame
		private void Update()
		{
			//there are touches
			if (Input.touchCount > 0)
			{
				// This fires for every frame with touches, including ones over UI.
				TouchEvent?.Invoke();
				//test if we touched an UI
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					// Without an EventSystem the result from the previous touch is kept.
					if (EventSystem.current != null)
					{
						this.isPointerOverGameObject = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
					}

					this.wasPointerOverGameObject = this.isPointerOverGameObject;
				}
				//check if we're moving or ending the touch
				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					// Carries the Began-frame UI result through later frames, so a drag that
					// started over UI stays ignored until a new touch begins.
					this.isPointerOverGameObject = this.wasPointerOverGameObject;
				}
				// if we did not over an gameobject
				if (!this.isPointerOverGameObject)
				{
					if (Input.touchCount > 1)
					{
						for (int i = 0; i < Input.touchCount; i++)
						{
							// The same array is reused every frame, so entries past the current
							// touch count keep values from earlier frames.
							this.touches[i] = Input.GetTouch(i);
							this.position = this.touches[i].position;
							// Positions are rounded to whole pixels, so (123.6, 45.2) becomes
							// (124, 45); Touch is a struct, so only this copy changes.
							this.position.x = Mathf.Round(this.position.x);
							this.position.y = Mathf.Round(this.position.y);
							this.touches[i].position = this.position;
						}
						OnTouchMulti(touches);
					}
					else
					{
						// fetch touch
						this.touch = Input.GetTouch(0);
						this.position = this.touch.position;
						this.position.x = Mathf.Round(this.position.x);
						this.position.y = Mathf.Round(this.position.y);
						this.touch.position = this.position;
						// without multi-touch
						// check the phase of the touch and call the according event
						if (this.touch.phase == TouchPhase.Began)
						{
							// Only Began, Moved and Ended raise events: a Stationary or Canceled
							// touch raises nothing, and the base StationaryTouch is never invoked
							// here.
							OnTouchBegan(this.touch);
						}
						if (this.touch.phase == TouchPhase.Ended)
						{
							// In this branch touchCount is always 1, because more touches take the
							// multi-touch path.
							OnTouchEnded(this.touch, Input.touchCount);
						}
						if (this.touch.phase == TouchPhase.Moved)
						{
							OnTouchMoved(this.touch);
						}
					}
				}
			}
		}

		private void OnTouchMoved(Touch touch)
		{
			if (MovedTouch != null)
			{
				MovedTouch(touch);
			}
		}

		private void OnTouchBegan(Touch touch)
		{
			if (BeganTouch != null)
			{
				BeganTouch(touch);
			}
		}

		private void OnTouchEnded(Touch touch, int touchCount)
		{
			if (EndedTouch != null)
			{
				EndedTouch(touch, touchCount);
			}
		}

		private void OnTouchMulti(Touch[] touches)
		{
			if (this.MultiTouch != null)
			{
				this.MultiTouch(touches);
			}
		}
	}
}
