/*
 * Fills the confirmation dialog for boosting every entity of the selected entity's type. It shows
 * the currency icon, the combined cost, the number of idle entities, the effective multiplier and
 * the duration. Confirming dispatches ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal and then
 * hides the EntityBoostAll state. Closing only hides it. Sound types from the view's button clicks
 * are forwarded to PlaySoundTypeSignal. OnRemove removes the same three handlers that OnRegister
 * adds.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.sound;
using jalnemex.strategy.vip;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityBoostAllMediator : Mediator
    {
        [Inject] public EntityBoostAllView View { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            View.BoostAllButtonClicked += HandleBoostAllButtonClicked;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.ButtonClicked += HandleSound;

            // The selected instance is used without a null check, so an entity must be selected
            // before this mediator registers.
            var entityModel = EntityService.GetSelectedInstance();
            var boostConfig = BoostService.GetEntityBoostDescription(entityModel.Type);
            View.SetBoostAllCurrency(CurrencySetModel.GetIcon(boostConfig.CurrencyType));
            // The cost is combined over all entity instances of that type, not just the selected
            // one.
            var boostCost = BoostService.GetCombinedBoostCosts(entityModel.Type, EntitySetModel.EntityInstances);
            View.SetBoostAllCost(boostCost);
            // Only instances in the Idle state are counted for the description.
            var idleBuildingsCount = EntitySetModel.GetEntityInstanceCountByTypeAndState(entityModel.Type, EntityStateType.Idle);
            // The multipliers are chained. Research adjusts the configured multiplier first, and
            // VIP then adjusts the research result.
            var researchMultiplier = ResearchService.GetIncreasedBoostRate(boostConfig.Multiplier);
            var vipMultiplier = VipService.GetIncreasedBoostRate(researchMultiplier);
            // TimeDuration is read as hours, so a value of 2 becomes a two-hour TimeSpan before
            // formatting.
            var time = TimeViewExtension.DisplayTime(System.TimeSpan.FromHours(boostConfig.TimeDuration), 1, false, false);
            View.SetDescription(idleBuildingsCount, vipMultiplier, time);
        }

        public override void OnRemove()
        {
            View.BoostAllButtonClicked -= HandleBoostAllButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.ButtonClicked -= HandleSound;
        }
        
        private void HandleBoostAllButtonClicked()
        {
            // The purchase signal is sent before the dialog hides.
            ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal.Dispatch();
            UIController.Hide(UserInterfaceStateType.EntityBoostAll);
        }

        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.EntityBoostAll);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
