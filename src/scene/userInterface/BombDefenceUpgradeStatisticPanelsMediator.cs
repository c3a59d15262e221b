/*
 * On registration, fills this view through the inherited SetUpgradeViewData with the selected
 * entity's type and current level, passing -1 where some other panels pass the entity ID.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BombDefenceUpgradeStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public BombDefenceUpgradeStatisticPanelsView View { get; set; }

        public override void OnRegister()
        {
            EntityMutableModel selectedEntity = EntityService.GetSelectedInstance();

            // No selection means there is nothing to show, so the view stays as it is.
            if (selectedEntity == null)
                return;

            int level = selectedEntity.Level;

            SetUpgradeViewData(selectedEntity.Type, level, View, -1);
        }
    }
}
