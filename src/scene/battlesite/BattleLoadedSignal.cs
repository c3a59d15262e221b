/*
 * Parameterless signal that FinishLoadBattleCommand dispatches after it restarts the building
 * views.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleLoadedSignal : Signal
    {
    }
}
