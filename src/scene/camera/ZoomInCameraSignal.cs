/*
 * A signal type with a single float as its payload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.camera
{
    public class ZoomInCameraSignal : Signal<float>
    {
    }
}
