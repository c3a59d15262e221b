using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// One row of the league table: the trophies that reach it, the trophies under which the player
    /// drops out of it, and the bonuses it pays. ID is the row's rank, higher for better leagues.
    /// </summary>
    public class LeagueImmutableInfo : IHaveID
    {
        public int ID { get; set; }
        public LeagueAddress Address;
        public string Name;
        public string IconPath;
        public int Trophies;
        public int Demotion;
        public Dictionary<CurrencyType, int> LeagueBonus;
        public Dictionary<CurrencyType, int> StarBonus;

        public LeagueImmutableInfo(LeagueType type, string name, int division, string iconPath, int trophies, int demotion,
            Dictionary<CurrencyType, int> leagueBonus, Dictionary<CurrencyType, int> starBonus)
        {
            Address = LeagueAddress.Get(type, division);
            Name = name;
            IconPath = iconPath;
            Trophies = trophies;
            Demotion = demotion;
            LeagueBonus = leagueBonus;
            StarBonus = starBonus;
        }
    }
}
