using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Signal with no payload that starts battle preparation.
    /// </summary>
    public class PrepareBattleSignal : Signal
    {

    }
}
