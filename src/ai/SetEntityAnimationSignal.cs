using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service to start or stop a named animation on an entity's view.
    /// </summary>
    public class SetEntityAnimationSignal : Signal<EntityAnimationInfo>
    {
    }
}
