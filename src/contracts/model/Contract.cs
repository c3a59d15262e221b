namespace jalnemex.strategy.contracts.model
{
    public enum ContractState
    {
        /// <summary>
        /// Running leads to Finished, then Collected; Canceled ends the contract early.
        /// </summary>
        None,
        Running,
        Finished,
        Collected,
        Canceled
    }

    /*
     Contract types that represent all possible operations over building/unit/technology.
    */
    public enum ContractType
    {
        None,
        Building,
        Upgrade,
        Downgrade,
        ObstacleRemoval,
        TroopTraining,
        Research
    }
}
