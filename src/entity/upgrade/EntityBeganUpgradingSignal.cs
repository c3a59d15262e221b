/*
 * Signal with a single int payload and no logic of its own.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.upgrade
{
    public class EntityBeganUpgradingSignal : Signal<int>
    {
    }
}
