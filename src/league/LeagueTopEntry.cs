namespace jalnemex.strategy.league
{
    /// <summary>
    /// One leaderboard row, as the server sends it in the "top" list of get_top.
    /// </summary>
    public class LeagueTopEntry
    {
        public string Name;
        public string ClanName;
        public int Rank;
        public int RankPrev;
        public int AttacksWin;
        public int DefencesWin;
        public int Cups;
        public int Power;
    }
}
