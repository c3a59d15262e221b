using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    /// <summary>
    /// Carries the camera and the current touches for a pinch.
    /// </summary>
    public class PinchCameraSignal : Signal<Camera, Touch[]>
    {
    }
}
