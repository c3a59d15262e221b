/*
 * Signal carrying an entity ID and the collector state it just left.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorExitedStateSignal : Signal<int, CollectorStateType>
    {
    }
}
