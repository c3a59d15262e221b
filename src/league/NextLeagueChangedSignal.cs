using strange.extensions.signal.impl;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// Dispatched when the player's trophies reach another league (PlayerLeagueModel.Next).
    /// </summary>
    public class NextLeagueChangedSignal : Signal
    {
    }
}
