/*
 * Parameterless Strange signal, so listeners receive no payload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile 
{
    public class SaveProjectileSetModelSignal : Signal
    {
    }
}
