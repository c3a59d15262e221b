/*
 * A parameterless signal; dispatching it runs whatever commands are bound to it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.site
{
    public class SaveDataSignal : Signal
    {
    }
}
