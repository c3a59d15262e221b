/*
 * Parameterless signal sent after a debug battle entry is created.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.test
{
    public class SinglePlayerEntryCreatedSignal : Signal
    {
    }
}
