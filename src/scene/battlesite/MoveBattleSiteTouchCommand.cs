/*
 * Handles a single touch update. Once the finger has moved past the threshold from
 * TouchBeginPosition, or a drag is already running, it converts the touch to world space and pans
 * the camera by the offset from the drag's start point. The drag state (finger id, start point and
 * IsDragging) lives in CameraModel and carries over from one execution to the next.
 */
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Pans the battle camera once the finger has moved past the drag threshold; nothing on the
    /// enemy base can be moved.
    /// </summary>
    public class MoveBattleSiteTouchCommand : Command
    {
        private Vector3 _touchWorldPosition;
        private Vector3 _touchWorldDeltaPosition;

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public Camera Camera { get; set; }

        [Inject]
        public Touch Touch { get; set; }

        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }

        public override void Execute()
        {
            if (CameraModel.BlockInput) return;

            // Compared as squared lengths to avoid a square root. For example, a 10-pixel
            // threshold is stored as 100.
            if (CameraModel.IsDragging.Value || (CameraModel.TouchBeginPosition - Touch.position).sqrMagnitude > CameraModel.DragActivationThresholdSquared)
            {
                _touchWorldDeltaPosition = Vector3.zero;
                _touchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);

                // Another finger moving ends the current drag; that finger starts its own.
                if (CameraModel.IsDragging.Value && CameraModel.DragFingerID != Touch.fingerId)
                {
                    CameraModel.IsDragging.Value = false;
                }

                if (!CameraModel.IsDragging.Value && Touch.phase == TouchPhase.Moved)
                {
                    // Only a new finger records a new start point; the same finger starting again
                    // keeps its earlier one.
                    if (CameraModel.DragFingerID != Touch.fingerId)
                    {
                        CameraModel.DragBeginPosition = _touchWorldPosition;
                        CameraModel.DragFingerID = Touch.fingerId;
                    }

                    CameraModel.IsDragging.Value = true;
                }

                if (CameraModel.IsDragging.Value)
                {
                    _touchWorldDeltaPosition = _touchWorldPosition - CameraModel.DragBeginPosition;
                    // z is dropped so the camera only pans in the screen plane.
                    _touchWorldDeltaPosition.z = 0;
                }

                if (_touchWorldDeltaPosition != Vector3.zero)
                {
                    // The camera moves opposite to the finger's world offset from the drag start.
                    RepositionCameraSignal.Dispatch(Camera.transform.position - _touchWorldDeltaPosition);
                }
            }
        }
    }
}
