using strange.extensions.signal.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Sent by the behaviour service to show or hide an entity's view.
    /// </summary>
    public class SetEntityVisibleSignal : Signal<EntityVisibilityInfo>
    {
    }
}
