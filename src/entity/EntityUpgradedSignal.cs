/*
 * Signal with a single int payload and no logic of its own.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    public class EntityUpgradedSignal : Signal<int>
    {
    }
}
