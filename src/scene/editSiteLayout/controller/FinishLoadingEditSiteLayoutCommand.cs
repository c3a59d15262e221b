/*
 * Finishes loading the edit-site-layout scene by telling the building view controller to start its
 * building views.
 */
using jalnemex.strategy.buildings;
using strange.extensions.command.impl;

namespace scene.editSiteLayout.controller
{
    public class FinishLoadingEditSiteLayoutCommand : Command
    {
        #region Dependency

        [Inject]
        public BuildingViewController BuildingViewController { get; set; }

        #endregion

        #region Methods

        public override void Execute()
        {
            BuildingViewController.StartBuildingViews();
        }

        #endregion
    }
}
