using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service when an entity selects its battle target.
    /// </summary>
    public class SetEntityTargetSignal : Signal<EntityTargetingInfo>
    {
    }
}
