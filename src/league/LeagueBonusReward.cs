using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.core.commerce;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// The currencies a league (type and division) pays out, such as the star bonus reward.
    /// </summary>
    public class LeagueBonusReward : IHaveID
    {
        public int ID { get; set; }

        public LeagueAddress Address;

        public List<Price> Price = new List<Price>();
    }
}
