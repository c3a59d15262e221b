/*
 * Copies the injected bool into BlockInput; while it is true, the pinch and reposition commands
 * return without moving the camera.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.camera
{
    public class SetCameraLockCommand : Command
    {
        
        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public bool Lock { get; set; }

        public override void Execute()
        {
            CameraModel.BlockInput = Lock;
        }
    }
}
