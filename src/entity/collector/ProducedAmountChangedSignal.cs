/*
 * Strange signal with one int payload, which is handed to listeners and commands bound to it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class ProducedAmountChangedSignal : Signal<int>
    {
    }
}
