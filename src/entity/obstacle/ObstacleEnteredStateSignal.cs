/*
 * A signal that carries an obstacle entity ID and the state it has just entered.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleEnteredStateSignal : Signal<int,ObstacleStateType>
    {
        
    }
}
