/*
 * Shakes the battle-site camera on the shake signal unless the camera is being dragged or is still
 * moving under inertia, and stops any running shake as soon as a map tile touch begins.
 */
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class CameraShakeMediator : Mediator
    {
        [Inject] public CameraShakeView CameraShakeView { get; set; }
        [Inject] public ShakeCameraSignal ShakeCameraSignal { get; set; }
        [Inject] public CameraModel CameraModel { get; set; }
        [Inject] public BeginMapTileTouchSignal BeginMapTileTouchSignal { get; set; }
        [Inject] public MapTileTouchBegunSignal MapTileTouchBegunSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            ShakeCameraSignal.AddListener(HandleShakeCameraSignal);
            BeginMapTileTouchSignal.AddListener(HandleMapTouch);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            ShakeCameraSignal.RemoveListener(HandleShakeCameraSignal);
            BeginMapTileTouchSignal.RemoveListener(HandleMapTouch);
        }

        private void HandleShakeCameraSignal()
        {
            // Both flags must be false; a shake requested during a drag or inertia is dropped, not
            // queued.
            if (!CameraModel.IsDragging.Value && !CameraModel.IsUnderInertia.Value)
            {
                CameraShakeView.Shake();
            }
        }

        private void HandleMapTouch(Vector3 coord)
        {
            KillShake();
        }

        private void KillShake()
        {
            CameraShakeView.Kill();
        }
    }
}
