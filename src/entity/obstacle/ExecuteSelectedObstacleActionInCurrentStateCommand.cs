/*
 * Decides what acting on the selected obstacle does. If a contract already exists for it, the
 * cancel-removal dialog is shown. Otherwise the selection is marked for obstacle-removal work and
 * the removal purchase is requested. With nothing selected, it does nothing.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ExecuteSelectedObstacleActionInCurrentStateCommand : Command
    {
        #region Injected

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public ConfirmSelectedObstacleRemovalPurchaseSignal ConfirmSelectedObstacleRemovalSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        #endregion

        public override void Execute()
        {
            if (EntityService.IsAnySelected())
            {
                var entityID = EntityService.GetSelectedEntityID();

                var contract = ContractService.GetFirstContractForEntity(entityID);
                if (contract != null)
                {
                    UIController.Show(UserInterfaceStateType.CancelObstacleRemoval);
                }
                else
                {
                    // The builder work type is set before the dispatch, so handlers of the
                    // purchase signal already see it.
                    Selection.SelectedBuilderWork = builder.BuilderWorkType.RemoveObstacle;
                    ConfirmSelectedObstacleRemovalSignal.Dispatch();
                }
            }
        }
    }
}
