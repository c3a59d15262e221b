/*
 * Dispatched by SpawnProjectileCommand with each new projectile model, still in state None.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile 
{
    public class SpawnedProjectileSignal : Signal<ProjectileMutableModel>
    {
        
    }
}
