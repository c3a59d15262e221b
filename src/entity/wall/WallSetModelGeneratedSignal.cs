/*
 * A signal with no payload, dispatched by GenerateWallSetModelCommand after the wall set model is
 * rebuilt.
 */
using UnityEngine;

namespace jalnemex.strategy.entity.wall
{
    public class WallSetModelGeneratedSignal : strange.extensions.signal.impl.Signal
    {

    }
}
