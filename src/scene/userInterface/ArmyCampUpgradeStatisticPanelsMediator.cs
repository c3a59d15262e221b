/*
 * When registered, finds the selected building instance and fills the camp statistic view through
 * the base helper, using the building's type and current level. With nothing selected it returns
 * and leaves the view untouched.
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
    public class ArmyCampUpgradeStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject] public ArmyCampUpgradeStatisticPanelsView View { get; set; }

        public override void OnRegister()
        {
            EntityMutableModel entityModel = this.EntityService.GetSelectedInstance();

            if (entityModel == null)
            {
                return;
            }

            int currentLevel = entityModel.Level;

            base.SetUpgradeViewData(entityModel.Type, currentLevel, View, -1);
        }
    }
}
