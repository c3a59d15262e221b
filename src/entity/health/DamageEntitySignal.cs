/*
 * Signal carrying a target entity and a float damage amount.
 */
using jalnemex.strategy.core;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.health
{
    public class DamageEntitySignal : Signal<GameEntity, float>
    {
    }

}
