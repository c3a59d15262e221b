/*
 * Signal with no payload that SelectWallRowCommand dispatches after selecting a row.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.wall
{
    public class WallRowSelectedSignal : Signal
    {
    }
}
