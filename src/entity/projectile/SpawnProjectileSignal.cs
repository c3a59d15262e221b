/*
 * Signal carrying an InteractionEntity, whose Source and Target SpawnProjectileCommand reads.
 */
using jalnemex.strategy.core;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile 
{
    public class SpawnProjectileSignal : Signal<InteractionEntity>
    {
    }
}
