/*
 * Signal carrying the building ID and amount stored after each offload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorOffloadedSignal : Signal<OffloadedAmount> { }
}
