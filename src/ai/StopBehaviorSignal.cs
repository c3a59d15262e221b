using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Carries a runtime behaviour's ID; the behaviour service stops that behaviour's actions.
    /// </summary>
    public class StopBehaviorSignal : Signal<int>
    {
    }
}
