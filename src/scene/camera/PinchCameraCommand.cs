/*
 * Applies one frame of a two-finger gesture to the shared camera model. It does nothing while
 * input is blocked or while an entity is being moved. When the second finger goes down, it records
 * the start state. Each frame, it scales the size by how the finger spread changed, dispatches the
 * new size, and recomputes the pan bounds for that size. When fingers move, it pans by their
 * average world drag. When one finger lifts, it hands the drag to the finger that remains.
 */
using jalnemex.strategy.entity;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    public class PinchCameraCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        
        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public Camera Camera { get; set; }
        
        /// <summary>
        /// Only indexes 0 and 1 are read, so at least two touches are required.
        /// </summary>
        [Inject]
        public Touch[] Touches { get; set; }

        [Inject]
        public CameraPinchedSignal CameraPinchedSignal { get; set; }

        [Inject]
        public RepositionCameraSignal RepositionCameraSignal { get; set; }
        
        private Touch _touch0;
        private Touch _touch1;

        public override void Execute()
        {
            if (CameraModel.BlockInput)
            {
                return;
            }
            
            if (!EntitySetModel.EntityIsBeingMoved)
            {
                _touch0 = Touches[0];
                _touch1 = Touches[1];

                // The baseline is captured only on the second finger's Began frame; later frames
                // compare against these stored positions and finger IDs.
                if (_touch1.phase == TouchPhase.Began)
                {
                    CameraModel.ZoomBeginScreenPositions[0] = _touch0.position;
                    CameraModel.ZoomBeginScreenPositions[1] = _touch1.position;
                    CameraModel.ZoomBeginWorldPositions[0] = Camera.ScreenToWorldPoint(_touch0.position);
                    CameraModel.ZoomBeginWorldPositions[1] = Camera.ScreenToWorldPoint(_touch1.position);
                    CameraModel.ZoomFingerIDs[0] = _touch0.fingerId;
                    CameraModel.ZoomFingerIDs[1] = _touch1.fingerId;
                    CameraModel.ZoomBeginScreenPositionDelta = CameraModel.ZoomBeginScreenPositions[0] - CameraModel.ZoomBeginScreenPositions[1];
                    CameraModel.ZoomBeginCameraSize = CameraModel.CameraSize;
                }

                // The zooming flag is cleared only when both fingers end in the same frame; any
                // other frame counts as zooming.
                if (_touch0.phase == TouchPhase.Ended && _touch1.phase == TouchPhase.Ended)
                {
                    CameraModel.WasZoomingDuringCurrentTouchEvent = false;
                }
                else
                {
                    CameraModel.WasZoomingDuringCurrentTouchEvent = true;
                }

                Vector2 touch0prevPos = _touch0.position - _touch0.deltaPosition;
                Vector2 touch1prevPos = _touch1.position - _touch1.deltaPosition;
                float prevTouchDeltaMag = (touch0prevPos - touch1prevPos).magnitude;
                float touchDeltaMag = (_touch0.position - _touch1.position).magnitude;
                // This is the ratio of the old spread to the new spread. For example, fingers that
                // were 200 px apart and are now 250 px apart give 0.8, so a size of 10 becomes 8,
                // which zooms in before the clamp.
                float deltaMagnitudeDiff = prevTouchDeltaMag / touchDeltaMag;
                CameraModel.CameraSize *= deltaMagnitudeDiff;
                CameraModel.CameraSize = Mathf.Clamp(CameraModel.CameraSize, CameraModel.CameraSizeMin, CameraModel.CameraSizeMax);
                CameraPinchedSignal.Dispatch(CameraModel.CameraSize);

                // For example, with a minimum of 5 and a maximum of 15, a size of 8 gives 0.3.
                // Rounding to hundredths means that 0.296 and 0.304 both become 0.30, so the
                // bounds are recomputed only when the rounded value changes.
                float cameraSizeNormalized = (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);
                cameraSizeNormalized = Mathf.Round(cameraSizeNormalized * 100.0f) / 100.0f;
                if (cameraSizeNormalized != CameraModel.CameraSizeNormalized)
                {
                    CameraModel.CameraSizeNormalized = cameraSizeNormalized;
                    
                    // Linear interpolation between the bounds at the smallest size (0) and the
                    // largest size (1), using the deltas set up by InitializeCameraModelCommand.
                    CameraModel.CameraPositionMin = CameraModel.CameraPositionMinAtSizeMin + CameraModel.CameraPositionMinDelta * cameraSizeNormalized;
                    CameraModel.CameraPositionMax = CameraModel.CameraPositionMaxAtSizeMin + CameraModel.CameraPositionMaxDelta * cameraSizeNormalized;
                }

                if (_touch0.phase == TouchPhase.Moved || _touch1.phase == TouchPhase.Moved)
                {
                    Vector3 touch0Pos = _touch0.position;
                    Vector3 touch1Pos = _touch1.position;
                    Vector3 touch0WorldPos = Camera.ScreenToWorldPoint(_touch0.position);
                    Vector3 touch1WorldPos = Camera.ScreenToWorldPoint(_touch1.position);
                    Vector3 dragDelta0 = Vector3.zero;
                    Vector3 dragDelta1 = Vector3.zero;
                    // A finger adds to the pan only if it is the same finger recorded at zoom
                    // start; otherwise its drag stays zero.
                    if (CameraModel.ZoomFingerIDs[0] == _touch0.fingerId)
                    {
                        dragDelta0 = touch0WorldPos - CameraModel.ZoomBeginWorldPositions[0];
                        dragDelta0.z = 0.0f;
                    }

                    if (CameraModel.ZoomFingerIDs[1] == _touch1.fingerId)
                    {
                        dragDelta1 = touch1WorldPos - CameraModel.ZoomBeginWorldPositions[1];
                        dragDelta1.z = 0.0f;
                    }

                    // The camera moves opposite to the average world drag, and z is zeroed so
                    // depth is unchanged. For example, drags of (2, 0) and (4, 0) average to (3,
                    // 0), so the camera shifts 3 units toward negative x.
                    RepositionCameraSignal.Dispatch(Camera.transform.position - (dragDelta0 + dragDelta1) / 2.0f);
                }

                // When one finger lifts, the other finger's start point and ID become the
                // single-finger drag baseline, so panning continues without a jump.
                if (_touch0.phase == TouchPhase.Ended)
                {
                    CameraModel.DragBeginPosition = CameraModel.ZoomBeginWorldPositions[1];
                    CameraModel.DragFingerID = _touch1.fingerId;
                }

                if (_touch1.phase == TouchPhase.Ended)
                {
                    CameraModel.DragBeginPosition = CameraModel.ZoomBeginWorldPositions[0];
                    CameraModel.DragFingerID = _touch0.fingerId;
                }
            }
        }
    }
}
