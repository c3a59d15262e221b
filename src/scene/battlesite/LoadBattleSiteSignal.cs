using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Signal with no payload that starts loading the battle scene.
    /// </summary>
    public class LoadBattleSiteSignal : Signal
    {
    }
}
