/*
 * A signal type with no payload; listeners are called with no arguments.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.camera
{
    public class ZoomOutCameraSignal : Signal
    {
    }
}
