/*
 * Starts a leaderboard load by dispatching HttpGetTopSignal; it takes no arguments and keeps no
 * state.
 */
using jalnemex.strategy.http;
using strange.extensions.command.impl;

namespace jalnemex.strategy.league
{
    public class LeaderboardLoadCommand : Command
    {
        [Inject]
        public HttpGetTopSignal HttpGetTopSignal
        {
            get;
            set;
        }

        public override void Execute()
        {
            HttpGetTopSignal.Dispatch();
        }
    }
}
