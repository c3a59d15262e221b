namespace jalnemex.strategy.league
{
    /// <summary>
    /// A league and division, such as Bronze III. The default address (LeagueType.None) is empty
    /// and means no league.
    /// </summary>
    public struct LeagueAddress
    {
        public LeagueType Type;
        public int Division;

        public bool Empty
        {
            get { return Type == LeagueType.None; }
        }

        public static LeagueAddress Get(LeagueType type, int division)
        {
            return new LeagueAddress { Type = type, Division = division };
        }
    }
}
