/*
 * Payload-free StrangeIoC signal; bound commands receive no arguments from it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class CloseScreenLoadingWithDelaySignal : Signal
    {

    }
}
