/*
 * Payload-free signal dispatched to begin buying removal of the selected obstacle.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ConfirmSelectedObstacleRemovalPurchaseSignal : Signal
    {
    }
}
