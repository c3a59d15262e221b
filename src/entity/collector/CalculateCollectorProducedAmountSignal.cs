using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    /// Carries the ID of a collector building whose produced amount is to be recalculated.
    /// </summary>
    public class CalculateCollectorProducedAmountSignal : Signal<int>
    {
    }
}
