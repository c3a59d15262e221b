/*
 * On registration, fills this view through the inherited SetUpgradeViewData with the selected
 * entity's type and level, passing -1 where some other panels pass the entity ID.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class GraveDefenceUpgradeStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public GraveDefenceUpgradeStatisticPanelsView View { get; set; }

        public override void OnRegister()
        {
            var selectedEntity = EntityService.GetSelectedInstance();

            // Returns early when nothing is selected, leaving the view unfilled.
            if (selectedEntity == null)
                return;

            int level = selectedEntity.Level;

            SetUpgradeViewData(selectedEntity.Type, level, View, -1);
        }
    }
}
