/*
 * Delegates league calibration entirely to LeagueService.Calibrate, keeping no state of its own.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.league
{
    public class CalibrateLeagueCommand : Command
    {
        [Inject]
        public LeagueService LeagueService
        {
            get;
            set;
        }

        public override void Execute()
        {
            LeagueService.Calibrate();
        }
    }
}
