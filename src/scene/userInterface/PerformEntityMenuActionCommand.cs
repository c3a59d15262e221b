/*
 * Turns one clicked entity-menu action into a single response for the selected entity: it opens a
 * screen, opens the speed-up inventory, asks for confirmation, or dispatches a signal. Execute
 * reads the injected EntityActionType once and takes exactly one case. Nothing here changes game
 * state directly. Boost and SelectRow pass the selected entity's ID from EntityService. The other
 * cases rely on whatever the opened screen or the signal's command reads.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.speedUpToken;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Runs the action of a clicked entity-menu button for the selected entity: screens open
    /// through UIControllerNew, paid instant actions go through the confirmation popup, and the
    /// rest dispatch the signal whose commands do the work.
    /// </summary>
    public class PerformEntityMenuActionCommand : Command
    {
        /// <summary>
        /// The only input that picks the branch. The other injected members are just the targets
        /// the branches call.
        /// </summary>
        [Inject] public EntityActionType EntityActionType { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }
        [Inject] public OffloadSelectedCollectorSignal OffloadSelectedCollectorSignal { get; set; }
        [Inject] public ExecuteSelectedObstacleActionInCurrentStateSignal ExecuteSelectedObstacleActionInCurrentStateSignal { get; set; }
        [Inject] public SelectWallRowSignal SelectWallRowSignal { get; set; }
        [Inject] public RotateSelectedWallRowSignal RotateSelectedWallRowSignal { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }
        [Inject] public jalnemex.strategy.entity.boost.SelectEntityForBoostSignal SelectEntityForBoostSignal { get; set; }

        public override void Execute()
        {
            // There is no default case, so an action type not listed below does nothing at all.
            switch (EntityActionType)
            {
                case EntityActionType.Info:
                    UIController.Show(UserInterfaceStateType.EntityInfo);
                    break;
                case EntityActionType.Boost:
                    // The boost popup and its purchase read the entity selected for boost.
                    SelectEntityForBoostSignal.Dispatch(EntityService.GetSelectedEntityID());
                    // Shown only after the dispatch above. The selection is then already in place
                    // when the boost popup builds.
                    UIController.Show(UserInterfaceStateType.EntityBoost);
                    break;
                case EntityActionType.BoostAll:
                    // Unlike Boost, nothing is selected first, because this screen is not tied to
                    // one entity.
                    UIController.Show(UserInterfaceStateType.EntityBoostAll);
                    break;
                case EntityActionType.Upgrade:
                    UIController.Show(UserInterfaceStateType.EntityUpgrade);
                    break;
                case EntityActionType.Collect:
                    // Takes no argument; the signal's name says it acts on the collector that is
                    // currently selected.
                    OffloadSelectedCollectorSignal.Dispatch();
                    break;
                case EntityActionType.TrainTroops:
                    UIController.Show(UserInterfaceStateType.TrainingCenter);
                    break;
                case EntityActionType.Research:
                    UIController.Show(UserInterfaceStateType.ResearchLaboratory);
                    break;
                case EntityActionType.RemoveObstacle:
                    // Starts the removal, or offers to cancel the one running.
                    ExecuteSelectedObstacleActionInCurrentStateSignal.Dispatch();
                    break;
                case EntityActionType.Cancel:
                    // Cancel stops nothing itself. It only opens the EntityStopUpgrading screen.
                    UIController.Show(UserInterfaceStateType.EntityStopUpgrading);
                    break;
                case EntityActionType.FinishNow:
                    // Nothing is spent here. The popup decides whether the instant finish happens.
                    RequestConfirmationPopupSignal.Dispatch(ConfirmationType.BuildingFinishNow);
                    break;
                case EntityActionType.SelectRow:
                    // Marks the row of the selected wall. RotateRow and UpgradeRow below pass no
                    // ID and work on the row already selected, so they depend on this having
                    // happened first.
                    SelectWallRowSignal.Dispatch(EntityService.GetSelectedEntityID());
                    break;
                case EntityActionType.RotateRow:
                    RotateSelectedWallRowSignal.Dispatch();
                    break;
                case EntityActionType.UpgradeRow:
                    UIController.Show(UserInterfaceStateType.WallRowUpgrade);
                    break;
                case EntityActionType.SpeedUp:
                    // The target is set first: the inventory reads it to build its panels.
                    SpeedUpTokenSetModel.Target = SpeedUpTargetType.Entity;
                    SpeedUpTokenInvetoryController.ShowView();
                    break;
                case EntityActionType.UpgradeNow:
                    // Same route as FinishNow; the two differ only in the ConfirmationType given
                    // to the popup.
                    RequestConfirmationPopupSignal.Dispatch(ConfirmationType.BuildingUpgradeNow);
                    break;
            }
        }
    }
}
