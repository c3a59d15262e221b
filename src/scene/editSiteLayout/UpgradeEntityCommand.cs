/*
 * Raises the level of an existing entity whose type is not an obstacle type by one, caps it at the
 * highest key in that type's upgrade price table, and announces the change.
 */
using jalnemex.core.collections;
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.core.persistance;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.entity.obstacle;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class UpgradeEntityCommand : Command
    {
        #region Dependency

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }
        [Inject]
        public EntityLevelChangedSignal EntityLevelChangedSignal { get; set; }
        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        #endregion
        #region Methods

        public override void Execute()
        {
            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(EntityID);

            if (entityModel != null && !ObstacleSetModel.EntityTypes.Contains(entityModel.Type))
            {
                UpgradeConfigEntry upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(entityModel.Type);

                // Types without an upgrade config are never raised and send no signal.
                if (upgradeConfigEntry != null)
                {
                    int maxLevel = upgradeConfigEntry.Price.GetMaxKey();

                    // Unlike the downgrade, the signal is sent only when the level changes. For
                    // example, with price keys up to 5, level 4 becomes 5 and signals, while level
                    // 5 stays 5 silently.
                    if (entityModel.Level < maxLevel)
                    {
                        entityModel.Level++;

                        EntityLevelChangedSignal.Dispatch(EntityID);
                    }
                }
            }
        }

        #endregion
    }
}
