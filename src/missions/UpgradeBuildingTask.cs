/*
 * Completes when the building type's instance level reaches the configured level, stored minus
 * one. While registered it tells the tutorial which building type needs upgrading, centres the
 * camera during the tutorial, and otherwise may offer a free upgrade when the task data asks for
 * it. Unregister undoes those settings, and the upgrade signal rechecks only for the matching
 * building type.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.entity;
using jalnemex.strategy.player;
using System;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class UpgradeBuildingTask : Task
    {
        private EntityType _buildingType;
        private int _level;
        private bool _free;

        public UpgradeBuildingTask()
        {
        }

        public override void Setup()
        {
            var keys = _data.Keys;
            var buildingType = _data["entityType"].ToString();
            _buildingType = (EntityType)Enum.Parse(typeof(EntityType), buildingType);

            _level = int.Parse(_data["level"].ToString()) - 1;

            // "free" is optional; without the key, or with an unreadable value, the upgrade is not
            // free.
            _free = keys.Contains("free") ? _data["free"].TryBool(false) : false;
        }
        
        public override void Register()
        {
            Context.EntityUpgradedSignal.AddListener(HandleEntityUpgraded);
            Context.Tutorial.NeedUpgradeEntityType = _buildingType;

            // During the tutorial only the camera is centred and the free-upgrade offer is never
            // made.
            if(Context.Tutorial.Active == true)
            {
                Context.CameraCenterSignal.Dispatch();
            }
            else if(_free == true)
            {
                var currentLevel = Context.EntitySetModel.GetEntityInstanceLevel(_buildingType);

                // Matches when the instance level is one below _level: "level": 5 gives
                // _level 4, so the current level must be 3.
                if(currentLevel + 1 == _level)
                {
                    Context.Quests.NeedState.FreeBuildingUpgrade = _buildingType;
                }
            }
        }

        public override void Unregister()
        {
            Context.EntityUpgradedSignal.RemoveListener(HandleEntityUpgraded);
            // The tutorial target is always reset on Unregister, whether or not the tutorial was
            // active.
            Context.Tutorial.NeedUpgradeEntityType = EntityType.None;

            // The free-upgrade state is cleared whenever this task is free, even if Register never
            // set it.
            if (_free == true)
            {
                Context.Quests.NeedState.FreeBuildingUpgrade = EntityType.None;
            }
        }
        
        public override bool IsCompleted()
        {
            var currentLevel = Context.EntitySetModel.GetEntityInstanceLevel(_buildingType);
            // "level": 5 gives _level 4, so an instance level of 4 or more completes the task.
            return currentLevel >= _level;
        }

        public override bool InProgress()
        {
            // The extra argument 1 is passed through to the contract service along with the type
            // and level.
            return Context.ContractService.AreAllUpgrading(_buildingType, _level, 1);
        }

        private void HandleEntityUpgraded(int entityId)
        {
            var model = Context.EntitySetModel.GetEntityModelByID(entityId);

            if (model.Type == _buildingType && IsCompleted())
            {
                OnDone(this);
            }
        }
    }
}
