/*
 * Signal with no payload, named for rotating the selected wall row.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.wall
{
    public class RotateSelectedWallRowSignal : Signal
    {
    }
}
