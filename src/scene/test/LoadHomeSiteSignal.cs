/*
 * Parameterless signal in the test namespace, a separate type from the homesite signal of the same
 * name.
 */
using jalnemex.strategy.scene;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.test
{
    public class LoadHomeSiteSignal : Signal
    {

    }
}
