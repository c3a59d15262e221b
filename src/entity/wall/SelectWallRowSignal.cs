/*
 * Signal carrying one int, the same shape as SelectWallRowCommand's injected EntityID.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.wall
{
    public class SelectWallRowSignal : Signal<int>
    {
    }
}
