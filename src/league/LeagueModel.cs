using System.Collections.Generic;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// The league table, from the lowest league to the highest, and the last leaderboard loaded.
    /// </summary>
    public class LeagueModel
    {
        public List<LeagueImmutableInfo> Leagues = new List<LeagueImmutableInfo>();

        /// <summary>
        /// The configs' league entry, which the league screens read by address.
        /// </summary>
        [Inject]
        public jalnemex.core.repositories.IComponentRepository<LeagueImmutableInfo, LeagueAddress> LeagueImmutableInfos { get; set; }

        public LeagueTopEntry[] Top;
        public int TopPlayerIndex = -1;

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long SeasonEndTime;

        /// <summary>
        /// Replaces the table; each league's ID is its row number from 1, so a higher ID is a
        /// better league. The leagues also fill the configs' league entry.
        /// </summary>
        public void Load(List<LeagueImmutableInfo> leagues)
        {
            Leagues = leagues;
            for (int i = 0; i < leagues.Count; i++)
            {
                leagues[i].ID = i + 1;
                LeagueImmutableInfos.Add(leagues[i]);
            }
        }

        /// <summary>
        /// Null when the table has no such league.
        /// </summary>
        public LeagueImmutableInfo GetLeague(LeagueAddress address)
        {
            return GetLeague(address.Type, address.Division);
        }

        public LeagueImmutableInfo GetLeague(LeagueType type, int division)
        {
            foreach (var league in Leagues)
            {
                if (league.Address.Type == type && league.Address.Division == division)
                {
                    return league;
                }
            }
            return null;
        }

        /// <summary>
        /// The league one rank above the given ID, or null above the highest.
        /// </summary>
        public LeagueImmutableInfo GetNextLeague(int id)
        {
            return id >= 1 && id < Leagues.Count ? Leagues[id] : null;
        }
    }
}
