using strange.extensions.signal.impl;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// Dispatched after the player's trophies or league change.
    /// </summary>
    public class TrophiesChangedSignal : Signal
    {
    }
}
