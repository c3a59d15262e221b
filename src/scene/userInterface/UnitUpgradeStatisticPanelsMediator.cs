/*
 * On register, reads the troop type chosen in Selection and looks up that type's shared unit data
 * to get its level. It then fills the ground unit statistic view through the base helper.
 */
using jalnemex.core.collections;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using jalnemex.strategy.services;

namespace jalnemex.strategy.scene.userInterface
{
    public class UnitUpgradeStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject] public ArmyGroundUnitUpgradeStatisticPanelsView View { get; set; }
        [Inject] public Selection Selection { get; set; }

        public override void OnRegister()
        {
            EntityType unitType = this.Selection.SelectedTroopType;

            UnitTypeData entityModel = this.UnitService.GetCommonMutableEntityByType(unitType);

            // Stays 0 when the unit service has no data for the type, so the view is built for
            // level 0.
            int currentLevel = 0;

            if (entityModel != null)
            {
                currentLevel = entityModel.Level;
            }

            base.SetUpgradeViewData(unitType, currentLevel, View, -1);
        }
    }
}
