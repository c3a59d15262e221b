/*
 * Prepares the single-entity boost button when it registers, using the selected entity. The cost
 * shown is the boost description's cost entry for the entity's level, with that description's
 * currency icon. If the entity is already boosting, the remaining time is computed from its most
 * recent boost record and the description's duration. That time is handed to the view, which
 * counts it down on its own; otherwise the cost panel is shown.
 */
using jalnemex.core.collections;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.entity;
    using jalnemex.strategy.entity.boost;
    using jalnemex.strategy.entity.storage;
    using jalnemex.strategy.sound;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.Events;

    public class BoostMenuButtonMediator : Mediator
    {
        [Inject]
        public BoostMenuButtonView View { get; set; }

        [Inject]
        public BoostService BoostService { get; set; }
        
        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }
        
        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }
        
        [Inject]
        public jalnemex.strategy.currency.CurrencySetModel CurrencySetModel { get; set; }

        public override void OnRegister()
        {
            var entityModel = EntityService.GetSelectedInstance();
            if (entityModel != null)
            {
                var entityBoostModel = BoostService.GetEntityBoostDescription(entityModel.Type);
                // The cost table is looked up with the entity's Level exactly as stored.
                View.SetBoostCost(entityBoostModel.Cost.TryGet(entityModel.Level), CurrencySetModel.GetIcon(entityBoostModel.CurrencyType));

                if (entityModel.EntityState == EntityStateType.Boosting)
                {
                    InitializeBoostTimer(entityModel.ID, entityModel.Type);
                }
                else
                {
                    View.SetCostPanelActive(true);
                }
            }
        }

        public override void OnRemove()
        {
           
        }

        private void InitializeBoostTimer(int entityID, EntityType entityType)
        {
            var boostInfo = BoostService.GetRecentBoostModelByID(entityID);
            // A countdown starts and the cost panel hides only when a boost record, a description
            // and a positive remaining time are all present. If any is missing, the panel keeps
            // its current state.
            if (boostInfo != null)
            {
                var boostModel = BoostService.GetEntityBoostDescription(entityType);
                if (boostModel != null)
                {
                    var timeLeft = BoostService.GetBoostTimeLeftSeconds(boostInfo, boostModel.TimeDuration);
                    if (timeLeft > 0)
                    {
                        View.SetBoostTimeLeft(timeLeft, TimeViewExtension);
                        View.SetCostPanelActive(false);
                    }
                }
            }
        }
    }
}
