/*
 * Signal with no payload, named for a wall being deselected.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.wall
{
    public class WallDeselectedSignal : Signal
    {
    }
}
