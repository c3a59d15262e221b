/*
 * Runtime state of one spawned unit: entity links, home and attached buildings, position, contract
 * and UnitType. UnitStartBehaviorCommand reads and updates this state.
 */
using jalnemex.core;
using jalnemex.strategy.core;
using UnityEngine;

namespace jalnemex.strategy.army
{
    public class UnitRuntimeData : IHaveID, IHaveEntityID
    {
        public int ID { get; set; }

        public int MutableEntityID { get; set; }

        public int EntityId { get; set; }

        public int ContractId;

        public Coordinate Coordinate { get; set; }

        public string Description;

        public int HomeBuilding;

        public int AttachedBuilding { get; set; }

        public UnitType UnitType;

        /// <summary>
        /// A ContractId of zero or below means the unit has no contract.
        /// </summary>
        public bool HasContract => ContractId > 0;
    }
}
