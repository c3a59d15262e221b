/*
 * Carries the clamped camera position that RepositionCameraCommand dispatches after storing it in
 * the model.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.camera
{
    public class CameraRepositionedSignal : Signal<Vector3>
    {
    }
}
