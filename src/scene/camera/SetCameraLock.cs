/*
 * A signal type carrying a single bool lock flag as its payload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.camera
{
    public class SetCameraLock : Signal<bool>
    {
    }
}
