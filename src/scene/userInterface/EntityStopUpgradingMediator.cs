/*
 * Drives the confirmation dialog for stopping the selected entity's upgrade. OnRegister wires the
 * view's accept, cancel and sound events and fills in the description; OnRemove unwires the same
 * three handlers. Accepting cancels the first contract found for the selected entity through
 * ContractController and then hides the EntityStopUpgrading UI state, while cancelling only hides
 * it. Sound requests from the view are passed on as PlaySoundTypeSignal.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using jalnemex.strategy.localization;
using jalnemex.core.extensions;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.contracts.controller;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityStopUpgradingMediator : Mediator
    {
        [Inject]
        public EntityStopUpgradingView View { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public ContractController ContractController { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        
        public override void OnRegister()
        {
            View.AcceptButtonClicked += HandleAcceptNowButtonClicked;
            View.CancelButtonClicked += HandleCancelButtonClicked;
            View.ButtonClicked += HandleSound;

            // Requires a selected instance with both an upgrade config entry and an info
            // description for its type. The name is read at key 0, not at the instance's level.
            var selectedEntityInstance = EntityService.GetSelectedInstance();
            var upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(selectedEntityInstance.Type);
            var name = EntityInfoViewSetModel.EntityInfoViewDescriptions.TryGet(
                       selectedEntityInstance.Type)
                   .GetName(0);
            View.SetDescription(LocalizationModel.GetLocalizedValue(LocalizationTermType.Do_you_want_to_stop_upgrading__0_QSTN_Only__1_PCT_of_the_costs_will_be_refu),
                name, upgradeConfigEntry.RefundedPart * 100f);
        }

        public override void OnRemove()
        {
            View.AcceptButtonClicked -= HandleAcceptNowButtonClicked;
            View.CancelButtonClicked -= HandleCancelButtonClicked;
            View.ButtonClicked -= HandleSound;
        }

        private void HandleAcceptNowButtonClicked()
        {
            // Takes the first contract for the entity of any contract type, with no builder-type
            // filter, and hides the dialog even when no contract is found.
            var contract = ContractService.GetFirstContractForEntity(EntityService.GetSelectedEntityID());
            if (contract != null)
            {
                ContractController.CancelContract(contract);
            }
            UIController.Hide(UserInterfaceStateType.EntityStopUpgrading);
        }

        private void HandleCancelButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.EntityStopUpgrading);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
