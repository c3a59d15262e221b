/*
 * Carries a final camera position, which the site mediator passes to the view's
 * RepositionCameraEnd.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    public class CameraRepositionEndSignal : Signal<Vector3>
    {
    }
}
