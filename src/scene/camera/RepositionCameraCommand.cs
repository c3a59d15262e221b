/*
 * Clamps a requested camera position to the model's pan bounds on x and y, keeps the model's
 * current depth, stores the result, and announces it through CameraRepositionedSignal. While input
 * is blocked, it returns before anything is stored.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    public class RepositionCameraCommand : Command
    {
        private int _tmpIndex = 0;
        private int _reverseIndex = 0;
        private float _weightSum = 0.0f;
        private Vector3 _filteredPosition = new Vector3();

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public Vector3 WorldPosition { get; set; }

        [Inject]
        public CameraRepositionedSignal CameraRepositionedSignal { get; set; }

        public override void Execute()
        {
            _tmpIndex = 0;
            _reverseIndex = 0;
            _weightSum = 0.0f;

            _filteredPosition = WorldPosition;
            _weightSum = CameraModel.CameraPositionWeights[0];

            if (CameraModel.BlockInput)
            {
                return;
            }

            // For example, with bounds from -10 to 10 on x, a request for x = 14 becomes 10.
            _filteredPosition.x = Mathf.Clamp(_filteredPosition.x,
                CameraModel.CameraPositionMin.x, CameraModel.CameraPositionMax.x);
            _filteredPosition.y = Mathf.Clamp(_filteredPosition.y,
                CameraModel.CameraPositionMin.y, CameraModel.CameraPositionMax.y);
            // The requested z is discarded, so callers cannot change the camera depth through this
            // command.
            _filteredPosition.z = CameraModel.CameraPosition.z;

            CameraModel.CameraPosition = _filteredPosition;

            CameraRepositionedSignal.Dispatch(CameraModel.CameraPosition);
        }
    }
}
