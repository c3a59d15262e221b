/*
 * A signal type with no payload; listeners receive no arguments when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.camera
{
    public class CameraCenterSignal : Signal
    {
    }
}
