/*
 * When registered, reads the selected entity's type and level and hands them, with this view and
 * an ID of -1, to the inherited SetUpgradeViewData.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ActiveDefenceUpgradeStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public ActiveDefenceUpgradeStatisticPanelsView View { get; set; }

        public override void OnRegister()
        {
            var selectedEntity = EntityService.GetSelectedInstance();

            // With no selection the view is left unfilled.
            if (selectedEntity == null)
                return;

            int level = selectedEntity.Level;

            SetUpgradeViewData(selectedEntity.Type, level, View, -1);
        }
    }
}
