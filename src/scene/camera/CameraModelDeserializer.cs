using UnityEngine;
using jalnemex.strategy.serialization;
using jalnemex.SimpleJSON;
using System;

namespace jalnemex.strategy.scene.camera
{
    // This class deserializes the CameraModel.
    public class CameraModelDeserializer : IDeserializer<CameraModel, string>
    {
        /// <summary>
        /// Reads only position, size, default size and position bounds; every other CameraModel
        /// field keeps its current value.
        /// </summary>
        public CameraModelDeserializer()
        {

        }

        /// <summary>
        /// Deserializes the specified raw data.
        /// </summary>
        /// <returns>An instance of the configuration class stored in the raw data.</returns>
        /// <param name="data">The raw data to be deserialized.</param>
        public CameraModel Deserialize(string data)
        {
            var model = new CameraModel();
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
            // An empty string only logs a warning and leaves the instance untouched.
            if (data != string.Empty)
            {
                var description = JSON.Parse(data);

                // A failure partway leaves fields assigned so far in place; the error is logged,
                // not rethrown.
                try
                {
                    // CameraPosition
                    instance.CameraPosition.x = description[JSONKeyType.CameraPositionX.ToString()].AsFloat;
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
                }
                catch (Exception e)
                {
                    Debug.LogError("CameraModel::Exception::" + e.Message);
                }
            }
            else
            {
                Debug.LogWarning("CameraModel::Error::Trying to deserialize an empty file.");
            }
        }
    }
}
