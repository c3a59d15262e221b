namespace jalnemex.strategy
{
    /// <summary>
    /// The player's running totals: battles won, troops given and received, resources collected
    /// and power (TempPower is the power already shown to the player).
    /// </summary>
    public class StatisticsModel
    {
        public int AttacksWon;
        public int DefencesWon;
        public int MpBattleWon;
        public int SpBattleWon;
        public int TroopsDonated;
        public int TroopsReceived;
        public int TotalGoldCollected;
        public int TotalWaterCollected;
        public int Power;
        public int TempPower;
    }
}
