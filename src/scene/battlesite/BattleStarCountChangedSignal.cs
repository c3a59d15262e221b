/*
 * StrangeIoC signal that hands one int value to its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleStarCountChangedSignal : Signal<int>
    {
    }
}
