/*
 * On registration, passes the selected entity's type, level and ID, together with this view, to
 * the inherited SetUpgradeViewData, which fills the statistic panels.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class StorageUpgradeStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public StorageUpgradeStatisticPanelsView View { get; set; }

        public override void OnRegister()
        {
            var selectedEntity = EntityService.GetSelectedInstance();

            // Returns early when nothing is selected.
            if (selectedEntity == null)
                return;

            int level = selectedEntity.Level;

            SetUpgradeViewData(selectedEntity.Type, level, View, selectedEntity.ID);
        }
    }
}
