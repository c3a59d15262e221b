/*
 * Adds an injected trophy change, which may be negative, to the player's league total.
 */
using jalnemex.strategy.player;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.league
{

    public class AddTrophiesCommand : Command
    {

        [Inject]
        public PlayerService PlayerService
        {
            get;
            set;
        }
        [Inject]
        public int Trophies
        {
            set;
            get;
        }

        public override void Execute()
        {
            var playerLeagueModel = PlayerService.Model.League;

            int totalTrophies = playerLeagueModel.Trophies + Trophies;
            // Clamping keeps losses from going below zero: 30 trophies plus a change of -50 gives
            // -20, which is stored as 0.
            playerLeagueModel.Trophies = Mathf.Clamp(totalTrophies, 0, int.MaxValue);
            // The best total only rises when the new count is strictly higher.
            if (playerLeagueModel.Trophies > playerLeagueModel.AllTimeBestTrophies)
            {
                playerLeagueModel.AllTimeBestTrophies = playerLeagueModel.Trophies;
            }
        }
    }
}
