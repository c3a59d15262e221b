/*
 * Command for the end of a site touch. It receives by injection the camera model, camera, touch,
 * touch count and a map-tile touch-end signal, and holds two protected world-space vectors that
 * subclasses can reach.
 */
using strange.extensions.command.impl;
using UnityEngine;

using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;

namespace jalnemex.strategy.scene
{
    public class EndSiteTouchCommand : Command {

        [Inject] public CameraModel CameraModel { set; get; } 
        [Inject] public Camera Camera { set; get; }
        [Inject] public Touch Touch { set; get; }
        [Inject] public int TouchCount { set; get; }
        [Inject] public EndMapTileTouchSignal EndMapTileTouchSignal { set; get; }

        protected Vector3 _touchWorldPosition;
        protected Vector3 _touchWorldDeltaPosition;

        public override void Execute()
        {
        }
    }
}
