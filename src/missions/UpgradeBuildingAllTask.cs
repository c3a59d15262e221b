/*
 * Completes when every instance of a building type is at the configured level, checked through
 * EntitySetModel.IsInstancesLevel. The data level is one-based and stored minus one. InProgress
 * asks the contract service whether all instances are upgrading to that level. The upgrade handler
 * looks up the upgraded entity and rechecks only when its type matches.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.player;
using System;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class UpgradeBuildingAllTask : Task
    {
        private EntityType _buildingType;
        private int _level;
        public UpgradeBuildingAllTask()
        {
        }

        public override void Setup()
        {
            var buildingType = _data["entityType"].ToString();
            _buildingType = (EntityType)Enum.Parse(typeof(EntityType), buildingType);

            // "level": 3 becomes 2 here, and that reduced value is what both the entity model and
            // contract service receive.
            _level = int.Parse(_data["level"].ToString()) - 1;
        }
        
        public override void Register()
        {
            Context.EntityUpgradedSignal.AddListener(HandleEntityUpgraded);
        }

        public override void Unregister()
        {
            Context.EntityUpgradedSignal.RemoveListener(HandleEntityUpgraded);
        }
        
        public override bool IsCompleted()
        {
            var success = Context.EntitySetModel.IsInstancesLevel(_buildingType, _level);
            return success;
        }

        public override bool InProgress()
        {
            return Context.ContractService.AreAllUpgrading(_buildingType, _level);
        }

        private void HandleEntityUpgraded(int entityId)
        {
            // The handler uses the returned model without a null check, so an unknown id would
            // throw here.
            var model = Context.EntitySetModel.GetEntityModelByID(entityId);

            if (model.Type == _buildingType && IsCompleted())
            {
                OnDone(this);
            }
        }
    }
}
