/*
 * Dispatched with an entity on its fatal hit, just before the destroyed signal.
 */
using jalnemex.strategy.core;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.health
{
    public class EntityDestroyingSignal : Signal<GameEntity>
    {
    }
}
