/*
 * Fills the shared camera model in two passes over the same object: the default settings first,
 * then the camera settings file. It then derives the values that later camera commands depend on.
 * These are the spread of the pan bounds between the largest and smallest size, and the buffers
 * for a two-finger zoom.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    public class InitializeCameraModelCommand : Command
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }
        
        [Inject]
        public CameraModelDeserializer CameraModelDeserializer { get; set; }
        
        [Inject]
        public DefaultCameraModelDeserializer DefaultCameraModelDeserializer { get; set; }
        
        [Inject]
        public CameraModel CameraModel { get; set; }

        public override void Execute()
        {
            string defaultCameraSettingsFile = ResourceLoaderService.LoadFile(ResourceType.DefaultCameraSettings);
            // Runs before the second file is read, so anything that file sets is applied on top of
            // the defaults.
            DefaultCameraModelDeserializer.Deserialize(defaultCameraSettingsFile, CameraModel);

            string cameraSettingsFile = ResourceLoaderService.LoadFile(ResourceType.Camera);
            CameraModelDeserializer.Deserialize(cameraSettingsFile, CameraModel);
            
            // For example, a minimum bound of (-10, -5) at the smallest size and (-20, -10) at the
            // largest gives a delta of (-10, -5). PinchCameraCommand interpolates with these
            // deltas.
            CameraModel.CameraPositionMinDelta = CameraModel.CameraPositionMinAtSizeMax - CameraModel.CameraPositionMinAtSizeMin;
            CameraModel.CameraPositionMaxDelta = CameraModel.CameraPositionMaxAtSizeMax - CameraModel.CameraPositionMaxAtSizeMin;
            CameraModel.CameraPositions = new Queue<Vector3>();
            // PinchCameraCommand writes into these two-slot arrays by index, so they must exist
            // before the first pinch.
            CameraModel.ZoomBeginScreenPositions = new Vector3[2];
            CameraModel.ZoomBeginWorldPositions = new Vector3[2];
            CameraModel.ZoomFingerIDs = new int[2];
            // Seeds the history with the position just loaded, so this must stay after both
            // deserialize calls.
            CameraModel.CameraPositions.Enqueue(CameraModel.CameraPosition);
        }
    }
}
