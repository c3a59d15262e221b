/*
 * Carries a BattleSiteCommandType; EndBattleCommand dispatches it with ToBattleEnd.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class ExecuteBattleSiteStateTransitionSignal : Signal<BattleSiteCommandType>
    {
    }
}
