using jalnemex.strategy.scene.camera;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Ends a camera drag of the battle map, keeping the camera within its bounds, or reports a
    /// short tap as a map tile touch.
    /// </summary>
    public class EndBattleSiteTouchCommand : EndSiteTouchCommand
    {
        [Inject]
        public CameraRepositionEndSignal CameraRepositionEndSignal { get; set; }

        public override void Execute()
        {
            if (CameraModel.BlockInput) return;

            _touchWorldDeltaPosition = Vector3.zero;
            _touchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);

            if (CameraModel.IsDragging.Value && CameraModel.DragFingerID == Touch.fingerId)
            {
                CameraModel.IsDragging.Value = false;

                _touchWorldDeltaPosition = _touchWorldPosition - CameraModel.DragBeginPosition;
                _touchWorldDeltaPosition.z = 0;

                Vector3 cameraPosition = Camera.transform.position - _touchWorldDeltaPosition * CameraModel.TouchEndDeltaPositionMultiplier;
                cameraPosition.x = Mathf.Clamp(cameraPosition.x, CameraModel.CameraPositionMin.x, CameraModel.CameraPositionMax.x);
                cameraPosition.y = Mathf.Clamp(cameraPosition.y, CameraModel.CameraPositionMin.y, CameraModel.CameraPositionMax.y);
                cameraPosition.z = CameraModel.CameraPosition.z;

                CameraModel.CameraPosition = cameraPosition;
                CameraRepositionEndSignal.Dispatch(cameraPosition);
            }
            else
            {
                // A touch that zoomed is never a tap.
                if (!CameraModel.WasZoomingDuringCurrentTouchEvent &&
                    (CameraModel.TouchBeginPosition - Touch.position).sqrMagnitude < CameraModel.DragActivationThresholdSquared)
                {
                    EndMapTileTouchSignal.Dispatch(_touchWorldPosition);
                }

                // The zoom flag is cleared when the last finger lifts.
                if (CameraModel.WasZoomingDuringCurrentTouchEvent && TouchCount == 1 && Touch.phase == TouchPhase.Ended)
                {
                    CameraModel.WasZoomingDuringCurrentTouchEvent = false;
                }
            }
        }
    }
}
