using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    /// <summary>
    /// Carries the requested world position for the camera.
    /// </summary>
    public class RepositionCameraSignal : Signal<Vector3>
    {
    }
}
