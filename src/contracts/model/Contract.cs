using System;
using jalnemex.core;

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

    /// <summary>
    /// One timed job on an entity. EntityId is the entity doing the work; TargetEntity is what it
    /// works towards (the level reached, the unit type trained or the research target).
    /// </summary>
    public class Contract : IHaveID
    {
        public int ID { get; set; }

        public ContractType Type;

        /// <summary>
        /// The ResearchType of a research contract, as an int.
        /// </summary>
        public int ContractSubType;

        public ContractState State;

        public int EntityId;

        public int TargetEntity;

        /// <summary>
        /// Length of the job in seconds.
        /// </summary>
        public int Duration;

        public DateTime Created;

        public DateTime StartTime;

        public DateTime EndTime;
    }
}
