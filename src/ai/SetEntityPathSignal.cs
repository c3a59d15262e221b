using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service when an entity starts walking a path.
    /// </summary>
    public class SetEntityPathSignal : Signal<EntityPathInfo>
    {
    }
}
