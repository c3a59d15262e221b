/*
 * Strange signal with no payload; it only notifies whatever is bound to it when dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class OffloadSelectedCollectorSignal : Signal
    {
    }
}
