/*
 * Runs the confirmation dialog for upgrading a selected row of walls. On registration it wires the
 * view's close, background, cancel and OK buttons and its sound event, then fills in the price
 * text; OnRemove undoes the same wiring. Confirming either starts a multi-upgrade through the
 * selection and a signal or raises an alert asking for a headquarters upgrade. Every way out hides
 * the dialog through the UI controller.
 */
using System.Collections.Generic;
using jalnemex.strategy.alerts;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
    public class WallRowUpgradeMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public WallRowUpgradeView View { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public Selection Selection { get; set; }
        
        [Inject]
        public UpgradeSelectedWallRowSignal UpgradeSelectedWallRowSignal { get; set; }
        
        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        
        [Inject]
        public EntityService EntityService { get; set; }
        
        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }
        
        public override void OnRegister()
        {
            View.CloseButton.onClick.AddListener(HandleCloseClick);
            View.BackgroundButton.onClick.AddListener(HandleCloseClick);
            View.CancelButton.onClick.AddListener(HandleCancelClick);
            View.OkButton.onClick.AddListener(HandleOkClick);
            // Clicks that the view reports with a sound type are turned into PlaySoundTypeSignal
            // dispatches.
            View.ButtonClicked += HandleSound;
            
            InitializeView();
        }

        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleCloseClick);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseClick);
            View.CancelButton.onClick.RemoveListener(HandleCancelClick);
            View.OkButton.onClick.RemoveListener(HandleOkClick);
            View.ButtonClicked -= HandleSound;
        }

        private void InitializeView()
        {
            // The description is set only when every selected entity is a wall; otherwise the view
            // keeps whatever text it had.
            if (EntityService.AreAllSelectedOfType(EntityType.Wall))
            {
                // The price is computed for the levels of all selected entities together and shown
                // with ToSpaceString formatting.
                var price = EntityUpgradeService.GetUpgradePrice(EntityType.Wall, EntityService.GetSelectedLevels());
                var description = $"Are you sure you want to upgrade walls for {price.ToSpaceString()} gold!";
                
                View.SetDescription(description);
            }
        }

        private void HandleCloseClick()
        {
            UIController.Hide(UserInterfaceStateType.WallRowUpgrade);
        }
        
        private void HandleCancelClick()
        {
            UIController.Hide(UserInterfaceStateType.WallRowUpgrade);
        }

        private void HandleOkClick()
        {
            // True when the upgrade service refuses none of the selected wall levels.
            bool areAllAllowed = !EntityUpgradeService.AreAnyNotAllowedLevel(EntityType.Wall, EntityService.GetSelectedLevels());

            if (areAllAllowed)
            {
                // The work type is set before the dispatch, so it is already in place when the
                // signal's listeners run.
                Selection.SelectedBuilderWork = BuilderWorkType.MultiUpgrade;
                UpgradeSelectedWallRowSignal.Dispatch();
            }
            else
            {
                ConstructAlertMessageSignal.Dispatch(AlertMessageType.UpgradeHeadquarters, new List<object>());
            }
            
            // The dialog is hidden on both outcomes, so it never stays open after OK.
            UIController.Hide(UserInterfaceStateType.WallRowUpgrade);
        }
        
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
