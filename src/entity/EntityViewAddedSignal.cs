using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Carries the ID of an entity whose view has just been spawned.
    /// </summary>
    public class EntityViewAddedSignal : Signal<int>
    {
    }
}
