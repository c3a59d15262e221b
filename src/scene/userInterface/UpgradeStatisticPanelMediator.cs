/*
 * Each time the component is enabled, reads the selected building instance and fills the upgrade
 * statistic view for its type and level, passing the instance ID. With nothing selected the view
 * is left as it was.
 */
using System;
using jalnemex.core.collections;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;

namespace jalnemex.strategy.scene.userInterface
{
    public class UpgradeStatisticPanelMediator : BaseStatisticPanelMediator
    {
        [Inject] public UpgradeStatisticPanelsView View { get; set; }

        public void OnEnable()
        {
            EntityMutableModel entityModel = EntityService.GetSelectedInstance();

            if (entityModel == null)
            {
                return;
            }

            int currentLevel = entityModel.Level;
            SetUpgradeViewData(entityModel.Type, currentLevel, View, entityModel.ID);
        }
    }
}
