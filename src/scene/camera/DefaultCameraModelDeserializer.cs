/*
 * Builds a full CameraModel from a JSON string: position, size, the position limits at both ends
 * of the size range, and the drag, zoom and inertia settings. Each value is looked up under the
 * name of a JSONKeyType member and read as a float, or as a float array for the weights. The
 * one-argument Deserialize creates a model and passes it to the two-argument overload, which fills
 * an existing instance and records the outcome in IsCameraInitialized.
 */
using UnityEngine;
using jalnemex.strategy.serialization;
using jalnemex.SimpleJSON;
using System;

namespace jalnemex.strategy.scene.camera
{
    public class DefaultCameraModelDeserializer : IDeserializer<CameraModel, string>
    {
        public DefaultCameraModelDeserializer()
        {

        }

        /// <summary>
        /// Deserializes the specified raw data.
        /// </summary>
        /// <returns>An instance of the configuration class stored in the raw data.</returns>
        /// <param name="data">The raw data to be deserialized.</param>
        public CameraModel Deserialize(string data)
        {
            // The caller gets the model even if reading failed, so IsCameraInitialized must be
            // checked before use.
            CameraModel model = new CameraModel();
            // All reading happens in the overload below.
            Deserialize(data, model);
            return model;
        }

        /// <summary>
        /// Deserializes the specified data and fills the specified instance with the unpacked values.
        /// </summary>
        /// <param name="data">The raw data to read.</param>
        /// <param name="instance">The instance where the deserialized data will be set into.</param>
        public void Deserialize(string data, CameraModel instance)
        {
            // Parsing sits outside the try, so an exception from JSON.Parse reaches the caller and
            // IsCameraInitialized is left unchanged.
            JSONNode description = JSON.Parse(data);

            // An exception stops at the failing assignment: fields set before it keep their new
            // values, and later ones keep what the instance already held.
            try
            {
                // CameraPosition
                instance.CameraPosition.x = description[JSONKeyType.CameraPositionX.ToString()].AsFloat;
                // Keys are enum member names via ToString, so renaming a JSONKeyType member
                // changes the key looked up in the JSON.
                instance.CameraPosition.y = description[JSONKeyType.CameraPositionY.ToString()].AsFloat;
                instance.CameraPosition.z = description[JSONKeyType.CameraPositionZ.ToString()].AsFloat;

                // CameraSize
                instance.CameraSize = description[JSONKeyType.CameraSize.ToString()].AsFloat;

                // CameraSizeDefault
                instance.CameraSizeDefault = description[JSONKeyType.CameraSizeDefault.ToString()].AsFloat;

                // CameraPositionMin
                instance.CameraPositionMin.x = description[JSONKeyType.CameraPositionMinX.ToString()].AsFloat;
                instance.CameraPositionMin.y = description[JSONKeyType.CameraPositionMinY.ToString()].AsFloat;
                instance.CameraPositionMin.z = description[JSONKeyType.CameraPositionMinZ.ToString()].AsFloat;

                // CameraPositionMax
                instance.CameraPositionMax.x = description[JSONKeyType.CameraPositionMaxX.ToString()].AsFloat;
                instance.CameraPositionMax.y = description[JSONKeyType.CameraPositionMaxY.ToString()].AsFloat;
                instance.CameraPositionMax.z = description[JSONKeyType.CameraPositionMaxZ.ToString()].AsFloat;

                // CameraPositionMinAtSizeMin
                instance.CameraPositionMinAtSizeMin.x = description[JSONKeyType.CameraPositionMinAtSizeMinX.ToString()].AsFloat;
                // Minimum and maximum camera positions are stored separately for the smallest
                // (AtSizeMin) and the largest (AtSizeMax) camera size.
                instance.CameraPositionMinAtSizeMin.y = description[JSONKeyType.CameraPositionMinAtSizeMinY.ToString()].AsFloat;
                instance.CameraPositionMinAtSizeMin.z = description[JSONKeyType.CameraPositionMinAtSizeMinZ.ToString()].AsFloat;

                // CameraPositionMaxAtSizeMin
                instance.CameraPositionMaxAtSizeMin.x = description[JSONKeyType.CameraPositionMaxAtSizeMinX.ToString()].AsFloat;
                instance.CameraPositionMaxAtSizeMin.y = description[JSONKeyType.CameraPositionMaxAtSizeMinY.ToString()].AsFloat;
                instance.CameraPositionMaxAtSizeMin.z = description[JSONKeyType.CameraPositionMaxAtSizeMinZ.ToString()].AsFloat;

                // CameraPositionMinAtSizeMax
                instance.CameraPositionMinAtSizeMax.x = description[JSONKeyType.CameraPositionMinAtSizeMaxX.ToString()].AsFloat;
                instance.CameraPositionMinAtSizeMax.y = description[JSONKeyType.CameraPositionMinAtSizeMaxY.ToString()].AsFloat;
                instance.CameraPositionMinAtSizeMax.z = description[JSONKeyType.CameraPositionMinAtSizeMaxZ.ToString()].AsFloat;

                // CameraPositionMaxAtSizeMax
                instance.CameraPositionMaxAtSizeMax.x = description[JSONKeyType.CameraPositionMaxAtSizeMaxX.ToString()].AsFloat;
                instance.CameraPositionMaxAtSizeMax.y = description[JSONKeyType.CameraPositionMaxAtSizeMaxY.ToString()].AsFloat;
                instance.CameraPositionMaxAtSizeMax.z = description[JSONKeyType.CameraPositionMaxAtSizeMaxZ.ToString()].AsFloat;

                // CameraDragSpeed
                instance.CameraDragSpeed = description[JSONKeyType.CameraDragSpeed.ToString()].AsFloat;

                // CameraZoomDragSpeed
                instance.CameraZoomDragSpeed = description[JSONKeyType.CameraZoomDragSpeed.ToString()].AsFloat;

                // CameraTargetDistanceDragThreshold
                instance.CameraTargetDistanceDragThreshold = description[JSONKeyType.CameraTargetDistanceDragThreshold.ToString()].AsFloat;

                // CameraSizeMin
                instance.CameraSizeMin = description[JSONKeyType.CameraSizeMin.ToString()].AsFloat;

                // CameraSizeMax
                instance.CameraSizeMax = description[JSONKeyType.CameraSizeMax.ToString()].AsFloat;

                // CameraZoomSpeed
                instance.CameraZoomSpeed = description[JSONKeyType.CameraZoomSpeed.ToString()].AsFloat;

                // TouchEndDeltaPositionMultiplier
                instance.TouchEndDeltaPositionMultiplier = description[JSONKeyType.TouchEndDeltaPositionMultiplier.ToString()].AsFloat;

                // DragActivationThresholdSquared
                instance.DragActivationThresholdSquared = description[JSONKeyType.DragActivationThresholdSquared.ToString()].AsFloat;

                // CameraPositionWeights
                instance.CameraPositionWeights = description[JSONKeyType.CameraPositionWeights.ToString()].AsFloatArray;
                // The history length follows the weight count, e.g. five weights give
                // CameraPositionsMaxCount 5; a null array throws here and is caught below, leaving
                // the model uninitialized.
                instance.CameraPositionsMaxCount = instance.CameraPositionWeights.Length;

                // Set last, so it is true only when every assignment above has completed.
                instance.IsCameraInitialized = true;
            }
            catch (Exception e)
            {
                // Cleared explicitly because a reused instance may still hold true from an earlier
                // successful call.
                instance.IsCameraInitialized = false;
                // Only logged, not rethrown, so callers learn of the failure through
                // IsCameraInitialized alone.
                Debug.LogError("CameraModel::Exception::" + e.Message);
            }
        }
    }
}
