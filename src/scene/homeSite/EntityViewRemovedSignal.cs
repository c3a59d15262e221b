using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Carries the ID of an entity whose view has been removed from the site.
    /// </summary>
    public class EntityViewRemovedSignal : Signal<int>
    {
    }
}
