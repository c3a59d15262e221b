/*
 * Carries an entity ID; ObstacleController frees that entity's builder dock on it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleRemovalCanceledSignal : Signal<int>
    {
    }
}
