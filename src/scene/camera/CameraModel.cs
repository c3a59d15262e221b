/*
 * Shared mutable camera state: configured limits and speeds filled in by the deserializers, the
 * current size and position, and touch bookkeeping for drag, pinch zoom and inertia. Fields are
 * public or internal and carry no validation.
 */
using UnityEngine;

using System.Collections.Generic;
using jalnemex.core;

namespace jalnemex.strategy.scene.camera
{
    public class CameraModel
    {
        public Camera Camera;

        public Vector3 CameraPosition;
        public Vector3 CameraPositionMin;
        public Vector3 CameraPositionMax;

        public Vector3 CameraPositionMinAtSizeMin;
        public Vector3 CameraPositionMaxAtSizeMin;

        public Vector3 CameraPositionMinAtSizeMax;
        public Vector3 CameraPositionMaxAtSizeMax;

        public Vector3 CameraPositionMinDelta;
        public Vector3 CameraPositionMaxDelta;

        public float CameraDragSpeed;
        public float CameraZoomDragSpeed;

        public float CameraSize;
        public float CameraSizeMin;
        public float CameraSizeMax;
        public float CameraSizeDefault;
        public float CameraZoomSpeed;

        /// <summary>
        /// (CameraSize - CameraSizeMin) / (CameraSizeMax - CameraSizeMin): 0 at minimum, 1 at
        /// maximum, e.g. 10 within 5..15 gives 0.5.
        /// </summary>
        public float CameraSizeNormalized;

        public Parameter<bool> IsUnderInertia = new Parameter<bool>();
        public Parameter<bool> IsDragging = new Parameter<bool>();

        internal bool WasZoomingDuringCurrentTouchEvent = false;

        internal float DragActivationThresholdSquared;
        internal Vector3 DragBeginPosition;
        internal int DragFingerID;

        public float TouchEndDeltaPositionMultiplier;
        public float CameraTargetDistanceDragThreshold;

        internal Vector3[] ZoomBeginScreenPositions;
        internal Vector3[] ZoomBeginWorldPositions;
        internal int[] ZoomFingerIDs;
        internal Vector2 ZoomBeginScreenPositionDelta;

        internal float ZoomBeginCameraSize;

        /// <summary>
        /// True only once DefaultCameraModelDeserializer has assigned every field without an
        /// exception.
        /// </summary>
        public bool IsCameraInitialized;

        // Inertia
        internal Vector2 TouchBeginPosition;
        /// <summary>
        /// Set by DefaultCameraModelDeserializer to the length of CameraPositionWeights.
        /// </summary>
        internal int CameraPositionsMaxCount;
        internal Queue<Vector3> CameraPositions;
        internal float[] CameraPositionWeights;

        public bool BlockInput;
    }
}
