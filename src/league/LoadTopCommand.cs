/*
 * Takes the injected trophy amount off the player's count and announces the change. Nothing limits
 * the result, so it can drop below zero.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.league
{
    public class LoadTopCommand : Command
    {
        [Inject]
        public LeagueModel LeagueModel { get; set; }

        [Inject]
        public PlayerLeagueModel PlayerLeagueModel { get; set; }

        [Inject]
        public TrophiesChangedSignal TrophiesChangedSignal { get; set; }

        /// <summary>
        /// The number of trophies to subtract.
        /// </summary>
        [Inject]
        public int Trophies { get; set; }

        public override void Execute()
        {
            PlayerLeagueModel.Trophies -= Trophies;
            TrophiesChangedSignal.Dispatch();
        }
    }
}
