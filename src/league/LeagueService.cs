using System.Collections.Generic;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.player;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// Places the player in the league that the trophies reach, holds a change of league as Next
    /// until the player has seen it, and gives the league bonus paid on a victory.
    /// </summary>
    public class LeagueService
    {
        [Inject]
        public PlayerService PlayerService { get; set; }

        [Inject]
        public LeagueModel LeagueModel { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public TrophiesChangedSignal TrophiesChangedSignal { get; set; }

        [Inject]
        public NextLeagueChangedSignal NextLeagueChangedSignal { get; set; }

        [Inject]
        public PromoteLeagueSignal PromoteLeagueSignal { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            PromoteLeagueSignal.AddListener(Promote);
        }

        public PlayerLeagueModel GetPlayerLeague()
        {
            return PlayerService.PlayerModel.League;
        }

        public bool IsPromotionActive()
        {
            return !GetPlayerLeague().Next.Empty;
        }

        /// <summary>
        /// Finds the highest league whose trophies the player has. A player with no league is put
        /// there at once; otherwise a higher league, or a lower one once the trophies fall under
        /// the current league's demotion mark, becomes Next.
        /// </summary>
        public void Calibrate()
        {
            var playerLeague = GetPlayerLeague();
            LeagueImmutableInfo target = null;
            foreach (var league in LeagueModel.Leagues)
            {
                if (league.Trophies <= playerLeague.Trophies)
                {
                    target = league;
                }
            }

            if (target != null)
            {
                var current = LeagueModel.GetLeague(playerLeague.Current);
                if (current == null)
                {
                    playerLeague.Current = target.Address;
                    playerLeague.Next = new LeagueAddress();
                }
                else
                {
                    if (target.ID < current.ID && playerLeague.Trophies >= current.Demotion)
                    {
                        target = current;
                    }

                    var next = target == current ? new LeagueAddress() : target.Address;
                    bool changed = !next.Equals(playerLeague.Next);
                    playerLeague.Next = next;
                    if (changed && !next.Empty)
                    {
                        NextLeagueChangedSignal.Dispatch();
                    }
                }
                PlayerService.IsDirty();
            }

            TrophiesChangedSignal.Dispatch();
        }

        /// <summary>
        /// Adds the league's bonus to rewards, each amount scaled by the destroyed fraction (0 to
        /// 1) and raised by the win bonus research.
        /// </summary>
        public void GetAdjustedRewards(LeagueAddress address, List<Price> rewards, float destroyedPercentage = 1f)
        {
            var league = LeagueModel.GetLeague(address);
            if (league == null)
            {
                return;
            }

            foreach (var bonus in league.LeagueBonus)
            {
                rewards.Add(new Price
                {
                    Type = bonus.Key,
                    Amount = ResearchService.GetIncreasedWinBonus((int)(bonus.Value * destroyedPercentage))
                });
            }
        }

        /// <summary>
        /// Moves the player to the Next league once its notice has been shown.
        /// </summary>
        private void Promote()
        {
            var playerLeague = GetPlayerLeague();
            if (playerLeague.Next.Empty)
            {
                return;
            }

            playerLeague.Current = playerLeague.Next;
            playerLeague.Next = new LeagueAddress();
            PlayerService.IsDirty();
            TrophiesChangedSignal.Dispatch();
        }
    }
}
