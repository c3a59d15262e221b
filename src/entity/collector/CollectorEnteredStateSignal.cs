/*
 * Signal carrying an entity ID and the collector state it just entered.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorEnteredStateSignal : Signal<int, CollectorStateType>
    {
    }
}
