/*
 * Signal with no payload, named for upgrading the selected wall row.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.wall
{
    public class UpgradeSelectedWallRowSignal : Signal
    {
    }
}
