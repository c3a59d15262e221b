using strange.extensions.signal.impl;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// Dispatched once the promotion or demotion notice has been shown; the player then moves to the next league.
    /// </summary>
    public class PromoteLeagueSignal : Signal
    {
    }
}
