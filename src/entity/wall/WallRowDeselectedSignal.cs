/*
 * A StrangeIoC signal that carries no data; listeners are bound to its type.
 */
using UnityEngine;

namespace jalnemex.strategy.entity.wall
{
    public class WallRowDeselectedSignal : strange.extensions.signal.impl.Signal
    {

    }
}
