using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service when an entity attacks (or detonates at) its target.
    /// </summary>
    public class SetEntityAttackSignal : Signal<EntitySetAttackInfo>
    {
    }
}
