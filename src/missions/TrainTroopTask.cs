/*
 * Completes once the unit service counts at least the configured number of units of one troop
 * type. Both the contract-finished and contract-collect signals run the same handler, which
 * ignores the contract and simply rechecks the total. Because the check reads the live count,
 * units trained before Register also count toward the goal.
 */
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using strange.extensions.signal.impl;
using System;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class TrainTroopTask : Task
    {
        private int _count;
        private EntityType _troopType;

        public TrainTroopTask()
        {
        }

        public override void Setup()
        {
            var troopType = _data["troopType"].ToString();
            // Enum.Parse throws when troopType names no EntityType member.
            _troopType = (EntityType)Enum.Parse(typeof(EntityType), troopType);

            // Convert.ToInt32 throws a FormatException when count is not a whole-number string.
            _count = Convert.ToInt32(_data["count"].ToString());
        }

        public override void Register()
        {
            Context.ContractFinishedSignal.AddListener(HandleContractFinished);
            Context.ContractCollectSignal.AddListener(HandleContractFinished);
        }

        public override void Unregister()
        {
            Context.ContractFinishedSignal.RemoveListener(HandleContractFinished);
            Context.ContractCollectSignal.RemoveListener(HandleContractFinished);
        }

        public override bool IsCompleted()
        {
            var total = Context.UnitService.GetUnitsCount(_troopType);
            return total >= _count;
        }
        
        private void HandleContractFinished(Contract contract)
        {
            if (IsCompleted() == true)
            {
                OnDone(this);
            }
        }
    }
}
