using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Signal with no payload sent when a battle starts; BattleModel tells whether it is a
    /// multiplayer battle.
    /// </summary>
    public class StartBattleSignal : Signal
    {
    }
}
