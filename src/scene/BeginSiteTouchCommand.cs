/*
 * Starts a touch on a site. Unless CameraModel.BlockInput is set, it converts the touch to a world
 * point and stores three values in the shared CameraModel for the move and end commands: the
 * finger id, the world drag start and the screen touch start. It then sends the world point to map
 * tile listeners.
 */
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene
{
    public class BeginSiteTouchCommand : Command
    {
        /// <summary>
        /// Public so a subclass can reuse the converted point after calling base.Execute.
        /// </summary>
        public Vector3 TouchWorldPosition;
        
        [Inject]
        public CameraModel CameraModel { get; set; }
        
        [Inject]
        public Camera Camera { get; set; }
        
        [Inject]
        public Touch Touch { get; set; }
        
        [Inject]
        public BeginMapTileTouchSignal BeginMapTileTouchSignal { get; set; }
        
        public override void Execute()
        {
            if (CameraModel.BlockInput) return;
            TouchWorldPosition = Camera.ScreenToWorldPoint(Touch.position);
            CameraModel.DragFingerID = Touch.fingerId;
            CameraModel.DragBeginPosition = TouchWorldPosition;
            CameraModel.TouchBeginPosition = Touch.position;
            BeginMapTileTouchSignal.Dispatch(TouchWorldPosition);
        }
    }
}
