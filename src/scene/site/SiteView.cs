/*
 * Wraps a camera and a touch handler. It re-raises the handler's touch callbacks as its own
 * events, most of them with the camera attached, and moves the camera toward a target position.
 * RepositionCamera makes LateUpdate jump the camera to the target while dragging. Ending a touch
 * turns on inertia, and RepositionCameraEnd sets a new target with a velocity that LateUpdate
 * eases out through SmoothDamp. Initialize starts the touch handler and a once-a-second tick, and
 * FocusChangedSignal fires when the app quits or loses focus.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using jalnemex.strategy.core;
using jalnemex.core.persistance;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene;
using strange.extensions.signal.impl;
using System.Collections;

namespace jalnemex.strategy.scene.site
{
	public class SiteView : View
	{
		#region fields

		[SerializeField] public Camera _camera;
		[SerializeField] private TouchHandlerBase _touchHandler;
		[SerializeField] private Transform _testMarker0,_testMarker1,_testMarker2,_testMarker3,_testMarker4;
        /// <summary>
        /// Where the camera is heading. It is set by dragging and on release, and reset to the
        /// camera's own position when inertia stops.
        /// </summary>
        private Vector3 _targetPosition;
        public Signal FocusChangedSignal = new Signal();
        private bool _disableDrag;
		private bool _pinching;
        /// <summary>
        /// Velocity passed by ref to SmoothDamp. RepositionCameraEnd seeds it.
        /// </summary>
        private Vector3 _velocity = Vector3.zero;
        private bool _underInertia = false;
        private bool _dragging = false;
        /// <summary>
        /// Lerp factor that grows by smoothDeltaTime while inertia runs and resets to 0 when
        /// inertia ends.
        /// </summary>
        private float _time = 0;
        public event Action TouchEvent;
        public event Action<Camera, Touch> BeganTouch;
        public event Action<Camera, Touch, int> EndedTouch;
        public event Action<Camera, Touch> MovedTouch;
        public event Action<Touch> StationaryTouch;
        public event Action<Camera, Touch[]> MultiTouch;
        public event Action SecondPassed;
        public event Action FramePassed;
        public event Action<bool> UnderInertiaChanged;

		#endregion fields

		#region methods

		protected override void Awake()
		{
			base.Awake();
            _disableDrag = false;
            // The target starts at the camera's position, so LateUpdate does not move the camera
            // on the first frame.
            _targetPosition = _camera.transform.position;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Handlers are added here and removed in OnDisable, so each enable registers them
            // once.
            _touchHandler.TouchEvent += HandleTouchEvent;
            _touchHandler.MovedTouch += HandleTouchMoved;
            _touchHandler.BeganTouch += HandleTouchBegan;
            _touchHandler.EndedTouch += HandleTouchEnded;
            _touchHandler.MultiTouch += HandleMultiTouch;
            _touchHandler.StationaryTouch += HandleStationaryTouch;
        }

        void HandleMultiTouch(Touch[] touches)
        {
            _pinching = true;

            if (MultiTouch != null)
            {
                MultiTouch(_camera, touches);
            }
        }

        /// <summary>
        /// Fires SecondPassed at once and then every second. The loop ends only when the coroutine
        /// is stopped.
        /// </summary>
        IEnumerator UpdateEverySecond()
        {
            while (true)
            {
                if (SecondPassed != null)
                {
                    SecondPassed();
                }
                yield return new WaitForSeconds(1f);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _touchHandler.TouchEvent -= HandleTouchEvent;
            _touchHandler.MovedTouch -= HandleTouchMoved;
            _touchHandler.BeganTouch -= HandleTouchBegan;
            _touchHandler.EndedTouch -= HandleTouchEnded;
            _touchHandler.MultiTouch -= HandleMultiTouch;
            _touchHandler.StationaryTouch -= HandleStationaryTouch;

            // Stops the tick coroutine. Re-enabling does not restart it; only Initialize starts
            // it.
            this.StopAllCoroutines();
        }

        void HandleStationaryTouch(Touch touch)
        {
            if (StationaryTouch != null)
            {
                StationaryTouch(touch);
            }
        }

        private void OnApplicationQuit()
        {
            FocusChangedSignal.Dispatch();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Fires only on losing focus, not on regaining it.
            if (hasFocus == false)
                FocusChangedSignal.Dispatch();
        }

        internal void Initialize()
        {
            _touchHandler.Initialize();

            StartCoroutine(UpdateEverySecond());
        }

        void HandleTouchEvent()
        {
            if (TouchEvent != null)
            {
                TouchEvent();
            }
        }

        void HandleTouchMoved(Touch touch)
        {
            if (MovedTouch != null)
            {
                MovedTouch(_camera, touch);
            }
        }

        void HandleTouchBegan(Touch touch)
        {
            // A new touch cancels any running inertia before listeners are told.
            UnderInertia(false);
            if (BeganTouch != null)
            {
                BeganTouch(_camera, touch);
            }
        }

        void HandleTouchEnded(Touch touch, int touchCount)
        {
            // Releasing a touch starts inertia and clears the drag and pinch flags.
            UnderInertia(true);
            _dragging = false;
            _pinching = false;
            if (EndedTouch != null)
            {
                EndedTouch(_camera, touch, touchCount);
            }
        }

        internal void RepositionCamera(Vector3 newPosition)
        {
            // While this flag is set, LateUpdate places the camera directly on the target.
            _dragging = true;
            _targetPosition = newPosition;
        }

        public void RepositionCameraEnd(Vector3 newPosition)
        {
            _disableDrag = false;
            // The velocity is the last step between targets. For example, a move from (0,0,0) to
            // (2,1,0) gives (2,1,0).
            _velocity = newPosition - _targetPosition;
            _targetPosition = newPosition;
        }

        internal void ResizeCamera(float newSize)
        {
            // A size of zero or less becomes 1, so -3 gives 1.
            _camera.orthographicSize = newSize > 0 ? newSize : 1;
        }

		internal void DisableDrag()
		{
			_disableDrag = true;
		}

        void Update()
        {
            if (FramePassed != null)
            {
                FramePassed();
            }
        }

        void LateUpdate()
        {
            // Inertia of movement if touch is released. 
            // This algorithm uses some sort of low pass filter. The time factors greatly affects the speed of interpolation

            float distance = Vector3.Distance(_camera.transform.position, _targetPosition);

            // Dragging snaps the camera to the target while it is more than 0.01 away. Once it is
            // closer, dragging is cleared.
            if (_dragging && distance > 0.01f)
            {
                _camera.transform.position = _targetPosition;
            }
            else
            {
                _dragging = false;
            }

            // Inertia runs SmoothDamp with a 0.155 s smooth time, then pulls the velocity toward
            // zero by _time. Vector3.Lerp clamps _time at 1, so the velocity is zeroed once about
            // a second of frames has added up.
            if (_underInertia && distance > 0.01f)
            {
                float H = 0.155f;
                _camera.transform.position = Vector3.SmoothDamp(
                    _camera.transform.position,
                    _targetPosition,
                    ref _velocity, H);
                _velocity = Vector3.Lerp(
                    _velocity,
                    Vector3.zero,
                    _time);
                _time += Time.smoothDeltaTime;
            }
            else
            {
                // Runs on every frame without inertia or within 0.01 of the target. The target
                // follows the camera, and UnderInertiaChanged(false) is raised again on each such
                // frame.
                UnderInertia(false);
                _targetPosition = _camera.transform.position;
                _time = 0;
            }
        }

        /// <summary>
        /// Raises UnderInertiaChanged on every call, even when the value does not change.
        /// </summary>
        void UnderInertia(bool underIntertia)
        {
            _underInertia = underIntertia;
            if (UnderInertiaChanged != null)
            {
                UnderInertiaChanged(underIntertia);
            }
        }

		#endregion methods
	}
}
