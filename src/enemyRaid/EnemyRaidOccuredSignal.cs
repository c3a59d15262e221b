/*
 * Signal type with a single integer payload that listeners receive on each Dispatch.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.enemyRaid
{
    public class EnemyRaidOccuredSignal : Signal<int>
    {
    }
}
