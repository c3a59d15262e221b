/*
 * Strange signal that carries an int and the projectile state that was entered.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile 
{
    public class ProjectileEnteredStateSignal : Signal<int, ProjectileStateType>
    {
    }
}
