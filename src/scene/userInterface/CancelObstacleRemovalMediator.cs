/*
 * Mediator for the popup that asks whether to stop removing an obstacle. On register it reads the
 * selected entity, looks up its display name for the next level and fills the localized question
 * with that name. Accept finds the first contract for the selected entity ID, cancels it through
 * the contract controller and then hides the popup. Cancel, background and close only hide it.
 * Every button listener and the sound forwarding added on register are removed on remove.
 */
using System;
using strange.extensions.mediation.impl;
using jalnemex.core.extensions;


namespace jalnemex.strategy.scene.userInterface
{
    public class CancelObstacleRemovalMediator : Mediator
    {
        #region service dependencies

        [Inject]
        public CancelObstacleRemovalView View { get; set; }

        [Inject]
        public jalnemex.strategy.entity.EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public jalnemex.strategy.entity.EntityService EntityService { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public jalnemex.strategy.localization.LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public jalnemex.strategy.services.ContractService ContractService { get; set; }

        [Inject]
        public jalnemex.strategy.contracts.controller.ContractController ContractController { get; set; }

        [Inject]
        public jalnemex.strategy.sound.PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        #endregion
        
        #region Register

        public override void OnRegister()
        {
            View.AcceptButton.onClick.AddListener(HandleAcceptNowButtonClicked);
            View.CancelButton.onClick.AddListener(HandleCancelButtonClicked);
            // Cancel, background and close share one handler, so each of them only dismisses the
            // popup.
            View.BackgroundButton.onClick.AddListener(HandleCancelButtonClicked);
            View.CloseButton.onClick.AddListener(HandleCancelButtonClicked);
            View.ButtonClicked += HandleSound;


            // An entity must be selected when the popup opens, because its fields are read without
            // a null check.
            jalnemex.strategy.entity.EntityMutableModel entity = EntityService.GetSelectedInstance();
            // The name is taken for Level + 1, so an entity at level 2 uses its level 3 name;
            // TryGet is an extension from the core extensions namespace.
            string entityName = EntityInfoViewSetModel.EntityInfoViewDescriptions.TryGet(entity.Type).GetName(entity.Level + 1);

            // The localized term is a format string, and the view fills its {0} with entityName.
            View.SetDescription(LocalizationModel.GetLocalizedValue(localization.LocalizationTermType.Do_you_really_want_to_stop_removing_0QSTN), entityName);

        }

        public override void OnRemove()
        {
            View.AcceptButton.onClick.RemoveListener(HandleAcceptNowButtonClicked);
            View.CancelButton.onClick.RemoveListener(HandleCancelButtonClicked);
            View.BackgroundButton.onClick.RemoveListener(HandleCancelButtonClicked);
            View.CloseButton.onClick.RemoveListener(HandleCancelButtonClicked);
            View.ButtonClicked -= HandleSound;
		}
        
        #endregion

        #region callbacks


        private void HandleAcceptNowButtonClicked()
        {
            // The contract is looked up at click time by the selected entity's ID rather than
            // cached from OnRegister.
            jalnemex.strategy.contracts.model.Contract contract = ContractService.GetFirstContractForEntity(EntityService.GetSelectedEntityID());

            // With no contract nothing is cancelled, but the popup still closes below.
            if (contract != null)
				ContractController.CancelContract (contract);

			this.UIController.Hide(UserInterfaceStateType.CancelObstacleRemoval);
        }

        private void HandleCancelButtonClicked()
        {
            this.UIController.Hide(UserInterfaceStateType.CancelObstacleRemoval);
        }

        private void HandleSound(jalnemex.strategy.sound.UISoundType type)
        {
            this.PlaySoundTypeSignal.Dispatch(type);
        }

        #endregion
    }
}
