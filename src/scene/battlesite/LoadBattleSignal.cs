using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Carries the opponent base to load into the battle site; its commands build the battle's models
    /// from it.
    /// </summary>
    public class LoadBattleSignal : Signal<BattleEntry>
    {
    }
}
