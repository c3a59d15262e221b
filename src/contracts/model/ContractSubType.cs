namespace jalnemex.strategy.contracts.model
{
    /// <summary>
    /// Values of Contract.ContractSubType; UnitContract matches ResearchType.ArmyTroop.
    /// </summary>
    public enum ContractSubType
    {
        None,
        UnitContract
    }
}
