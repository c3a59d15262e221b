/*
 * A signal carrying the IDs of walls whose neighbor flags the update commands just changed.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.wall
{
    public class WallViewsUpdatedSignal : strange.extensions.signal.impl.Signal<List<int>>
    {
    }
}
