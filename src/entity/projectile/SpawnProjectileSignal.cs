using jalnemex.strategy.core;
using jalnemex.strategy.events;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile 
{
    public class SpawnProjectileSignal : Signal<InteractionEntity>
    {
    }
}
