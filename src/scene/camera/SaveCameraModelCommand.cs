/*
 * Serializes the current camera position, current and default size, and both pan bounds into a
 * JSON object. Each key is the name of a JSONKeyType member, and each vector component gets its
 * own float entry. Nothing is built until the model reports that the camera is initialized, so an
 * unloaded model is not serialized.
 */
using jalnemex.SimpleJSON;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.camera
{
    public class SaveCameraModelCommand : Command
    {
        [Inject]
        public CameraModel CameraModel { get; set; }
        
        [Inject]
        public PersistentFileSaverService PersistentFileSaverService { get; set; }

        public override void Execute()
        {
            if (CameraModel.IsCameraInitialized)
            {
                SaveCameraSettings();
            }
        }

        private void SaveCameraSettings()
        {
            // Keys come from the enum names through ToString, so renaming a JSONKeyType member
            // changes the stored key.
            JSONClass cameraSet = new JSONClass();
            cameraSet[JSONKeyType.CameraPositionX.ToString()].AsFloat = CameraModel.CameraPosition.x;
            cameraSet[JSONKeyType.CameraPositionY.ToString()].AsFloat = CameraModel.CameraPosition.y;
            cameraSet[JSONKeyType.CameraPositionZ.ToString()].AsFloat = CameraModel.CameraPosition.z;
            // Both the current size and the default size are written, matching the two values that
            // CameraCenterCommand switches between.
            cameraSet[JSONKeyType.CameraSize.ToString()].AsFloat = CameraModel.CameraSize;
            cameraSet[JSONKeyType.CameraSizeDefault.ToString()].AsFloat = CameraModel.CameraSizeDefault;
            cameraSet[JSONKeyType.CameraPositionMinX.ToString()].AsFloat = CameraModel.CameraPositionMin.x;
            cameraSet[JSONKeyType.CameraPositionMinY.ToString()].AsFloat = CameraModel.CameraPositionMin.y;
            cameraSet[JSONKeyType.CameraPositionMinZ.ToString()].AsFloat = CameraModel.CameraPositionMin.z;
            cameraSet[JSONKeyType.CameraPositionMaxX.ToString()].AsFloat = CameraModel.CameraPositionMax.x;
            cameraSet[JSONKeyType.CameraPositionMaxY.ToString()].AsFloat = CameraModel.CameraPositionMax.y;
            cameraSet[JSONKeyType.CameraPositionMaxZ.ToString()].AsFloat = CameraModel.CameraPositionMax.z;
            string jsonStr = cameraSet.ToString();
        }
    }
}
