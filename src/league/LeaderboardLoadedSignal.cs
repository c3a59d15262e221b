/*
 * Signal with no payload and no members.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.league
{
    public class LeaderboardLoadedSignal : Signal
    {
    }
}
