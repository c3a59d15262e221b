using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Carries the building whose view changed its animation pattern.
    /// </summary>
    public class GameEntityViewUpdated : Signal<jalnemex.strategy.core.GameEntity>
    {
    }
}
