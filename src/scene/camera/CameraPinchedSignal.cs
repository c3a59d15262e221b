/*
 * Carries the new camera size; the pinch and centre commands dispatch it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.camera
{
    public class CameraPinchedSignal : Signal<float>
    {
    }
}
