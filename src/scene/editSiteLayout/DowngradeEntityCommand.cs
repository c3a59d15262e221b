/*
 * Lowers an entity's level by one when the injected ID names an existing entity whose type is not
 * an obstacle type, and never takes the level below zero.
 */
using jalnemex.core.collections;
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.core.persistance;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.entity.obstacle;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class DowngradeEntityCommand : Command
    {
        #region Dependency

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityLevelChangedSignal EntityLevelChangedSignal { get; set; }

        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }

        #endregion
        #region Methods

        public override void Execute()
        {
            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(EntityID);
            
            if (entityModel != null && !ObstacleSetModel.EntityTypes.Contains(entityModel.Type))
            {
                // The changed signal is sent even when the level is already 0. For example, level
                // 1 becomes 0 and signals, while level 0 stays 0 and still signals.
                if (entityModel.Level > 0)
                {
                    entityModel.Level--;
                }

                EntityLevelChangedSignal.Dispatch(EntityID);
            }
        }

        #endregion
    }
}
