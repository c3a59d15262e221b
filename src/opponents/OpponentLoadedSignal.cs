/*
 * Carries one BattleEntry; OpponentService dispatches it for each opponent it loads.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.opponents
{
    public class OpponentLoadedSignal : Signal<BattleEntry>
    {
        public OpponentLoadedSignal()
        {
        }
    }
}
