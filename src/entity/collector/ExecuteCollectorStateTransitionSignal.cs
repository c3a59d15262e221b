using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    /// Carries the collector's entity ID and the command to apply.
    /// </summary>
    public class ExecuteCollectorStateTransitionSignal : Signal<int, CollectorCommandType>
    {
    }
}
