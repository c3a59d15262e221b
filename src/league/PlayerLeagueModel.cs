namespace jalnemex.strategy.league
{
    /// <summary>
    /// The player's trophies and league. Next is the league that the trophies have reached and that
    /// the player has not been shown yet; it is empty when there is none.
    /// </summary>
    public class PlayerLeagueModel
    {
        public int Trophies;
        public int AllTimeBestTrophies;

        public LeagueAddress Current;
        public LeagueAddress Next;

        public LeagueImmutableInfo League;

        /// <summary>
        /// Current's league type, for the trophies file's columns.
        /// </summary>
        public LeagueType CurrentLeagueType
        {
            get { return Current.Type; }
            set { Current = LeagueAddress.Get(value, Current.Division); }
        }

        /// <summary>
        /// Current's division, for the trophies file's columns.
        /// </summary>
        public int CurrentDivision
        {
            get { return Current.Division; }
            set { Current = LeagueAddress.Get(Current.Type, value); }
        }
    }
}
