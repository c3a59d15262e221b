/*
 * StrangeIoC signal with no payload; dispatching it only notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.tumbstone
{
    public class RemoveAllTumbstonesSignal : Signal
    {
        public RemoveAllTumbstonesSignal() : base() {}
    }
}
