/*
 * Strange signal that carries an int and the projectile state that was exited.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile 
{
    public class ProjectileExitedStateSignal : Signal<int, ProjectileStateType>
    {
    }
}
