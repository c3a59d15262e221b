/*
 * Turns raw single-finger and two-finger touches into gesture events with a small phase state
 * machine. The caller drives it: OnStart when a finger goes down, OnMove on each move,
 * OnMultiTouch while two fingers are down, Update once per frame, and OnEnd on release. A single
 * touch that moves past ThreshHoldDistance raises Begin and Move and enters Move. A touch held
 * past ThresholdTime enters Press, which raises Press on every Update. OnEnd decides between
 * Click, MultiClick or neither, always raises End, and leaves the phase at End so later moves are
 * ignored until the next OnStart.
 */
using System;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class TouchEventAdapter
    {
        public event Action<Touch> Begin;
        public event Action<Touch> Press;
        public event Action<Touch> Move;
        public event Action<Touch> End;
        public event Action<Touch> Click;
        public event Action<Touch[], int> MultiClick;

        public Touch ActiveTouch;
        public Touch[] ActiveMultiTouches;
        public int ActiveMultiCount;
        public Touch FirstTouch;
        public Touch SecondTouch;
        protected Phase TouchPhase;
        public float TimeSinceStart;
        protected float TimeNextUpdate;
        public bool IsPinchActive;
        public bool MultiFlag;

        public float ClickTime = 0.2f;
        public float ThresholdTime = 0.7f;
        public float PinchThresholdTime = 0.5f;

        /// <summary>
        /// These screen-width defaults are replaced by the constructor; ClickTime is not a
        /// constructor argument and stays 0.2 s.
        /// </summary>
        public float ThreshHoldDistance = Screen.width * 0.08f;
        public float PinchThresholdDistance = Screen.width * 0.03f;

        /// <summary>
        /// The times are seconds and the thresholds are fractions of screen width. For example, a
        /// 1000 px wide screen with moveThreshold 0.08 gives an 80 px move radius.
        /// </summary>
        public TouchEventAdapter(float moveTime, float zoomTime, float moveThreshold, float zoomThreshold)
        {
            ThresholdTime = moveTime;
            PinchThresholdTime = zoomTime;
            ThreshHoldDistance = Screen.width * moveThreshold;
            PinchThresholdDistance = Screen.width * zoomThreshold;
        }

        /// <summary>
        /// Nulls every event so no handler survives, for example when the adapter is reused.
        /// </summary>
        public void ClearSubscriptions()
        {
            Begin = null;
            Press = null;
            Move = null;
            End = null;
            Click = null;
            MultiClick = null;
        }

        /// <summary>
        /// FirstTouch is the anchor for both the move-radius test in OnMove and the click-distance
        /// test in OnEnd.
        /// </summary>
        public void OnStart(Touch touch)
        {
            FirstTouch = touch;
            ActiveTouch = touch;
            TimeSinceStart = 0.0f;
            TouchPhase = Phase.Start;
        }

        public void OnMove(Touch touch)
        {
            switch (TouchPhase)
            {
                case Phase.None:
                    break;
                case Phase.Start:
                    // With an 80 px radius, a finger 50 px from its start stays in Start, while
                    // one 90 px away calls FirstMove.
                    float distance = (touch.position - FirstTouch.position).magnitude;
                    bool isOutOfMoveRadius = distance > ThreshHoldDistance;
                    if (isOutOfMoveRadius)
                    {
                        FirstMove(touch);
                    }

                    break;
                case Phase.Move:
                    if (Move != null)
                    {
                        Move(touch);
                    }

                    break;
                case Phase.End:
                    break;
                // While pressed, moves only refresh the touch passed to Press; no Move events are
                // raised.
                case Phase.Press:
                    ActiveTouch = touch;
                    break;
            }
        }

        /// <summary>
        /// Ignored once single-finger movement has begun. The first call of a two-finger gesture
        /// records both fingers as anchors, so touches must hold at least two entries. MultiFlag
        /// then stays true only while both fingers remain within PinchThresholdDistance of their
        /// anchors and the PinchThresholdTime deadline has not passed. Moving a finger clears the
        /// flag but keeps IsPinchActive. Waiting out the deadline clears both. A still, quick
        /// two-finger tap therefore reaches OnEnd with MultiFlag set.
        /// </summary>
        public void OnMultiTouch(Touch[] touches, int count)
        {
            if (TouchPhase != Phase.Move)
            {
                ActiveMultiTouches = touches;
                ActiveMultiCount = count;

                if (TouchPhase != Phase.StartMulti)
                {
                    IsPinchActive = true;
                    MultiFlag = true;
                    FirstTouch = touches[0];
                    SecondTouch = touches[1];
                    TimeSinceStart = 0.0f;
                    TouchPhase = Phase.StartMulti;
                    // The two-finger deadline uses absolute Time.time, whereas the single-finger
                    // press timer accumulates deltaTime in Update.
                    TimeNextUpdate = Time.time + PinchThresholdTime;
                }

                if (TouchPhase == Phase.StartMulti && MultiFlag)
                {
                    float d1 = (touches[0].position - FirstTouch.position).magnitude;
                    float d2 = (touches[1].position - SecondTouch.position).magnitude;
                    bool isOutOfMoveRadius = d1 > PinchThresholdDistance || d2 > PinchThresholdDistance;
                    if (isOutOfMoveRadius)
                    {
                        MultiFlag = false;
                    }
                    else if (Time.time > TimeNextUpdate)
                    {
                        IsPinchActive = false;
                        MultiFlag = false;
                    }
                }
            }
        }

        public void Update()
        {
            // TimeSinceStart also grows during StartMulti, but only a single-finger Start is
            // promoted to Press.
            if (TouchPhase == Phase.Start || TouchPhase == Phase.StartMulti)
            {
                TimeSinceStart += Time.deltaTime;

                if (TouchPhase != Phase.StartMulti)
                {
                    if (TimeSinceStart > ThresholdTime)
                    {
                        TouchPhase = Phase.Press;
                    }
                }
            }
            else if (TouchPhase == Phase.Press)
            {
                // Press fires every frame while the finger is held, not once.
                if (Press != null)
                {
                    Press(ActiveTouch);
                }
            }
        }

        /// <summary>
        /// A Click needs no pending two-finger tap, release inside the move radius, and less than
        /// ClickTime held. For example, with ClickTime 0.2, releasing 10 px away after 0.15 s
        /// clicks, but releasing after 0.3 s raises only End.
        /// </summary>
        public void OnEnd(Touch touch)
        {
            TouchPhase = Phase.End;

            float distance = (FirstTouch.position - touch.position).magnitude;
            if (!MultiFlag && distance < ThreshHoldDistance && TimeSinceStart < ClickTime)
            {
                if (Click != null)
                {
                    Click(touch);
                }
            }
            else if (MultiFlag)
            {
                if (MultiClick != null)
                {
                    MultiClick(ActiveMultiTouches, ActiveMultiCount);
                }
            }

            if (End != null)
            {
                End(touch);
            }
            MultiFlag = false;
        }

        private void FirstMove(Touch touch)
        {
            BeginMovement();

            if (Move != null)
            {
                Move(touch);
            }
        }

        /// <summary>
        /// Begin receives the starting touch, not the touch that crossed the threshold.
        /// </summary>
        protected void BeginMovement()
        {
            TouchPhase = Phase.Move;

            if (Begin != null)
            {
                Begin(FirstTouch);
            }
        }

        protected enum Phase
        {
            None,
            Start,
            StartMulti,
            Press,
            Move,
            End
        }
    }
}
