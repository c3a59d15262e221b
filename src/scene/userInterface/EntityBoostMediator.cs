/*
 * Fills the dialog for boosting a single entity, the one whose ID is stored in
 * BoostService.SelectedForBoost. It shows the currency icon, the cost for the entity's level, the
 * entity's name, the effective multiplier and the duration in hours. If no entity matches the ID,
 * or its type has no boost config, the view stays unfilled but the buttons still work. Confirming
 * dispatches ConfirmSelectedEntityBoostPurchaseSignal before hiding the EntityBoost state. Closing
 * only hides it.
 */
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene;
using jalnemex.strategy.sound;
using jalnemex.strategy.vip;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityBoostMediator : Mediator
    {
        [Inject] public EntityBoostView View { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        [Inject] public ConfirmSelectedEntityBoostPurchaseSignal ConfirmSelectedEntityBoostPurchaseSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public VipService VipService { get; set; }

        public override void OnRegister()
        {
            View.BoostButtonClicked += HandleBoostButtonClicked;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.ButtonClicked += HandleSound;
            
            var entityModel = EntitySetModel.GetEntityModelByID(BoostService.SelectedForBoost);
            if (entityModel != null)
            {
                var boostConfig = BoostService.GetEntityBoostDescription(entityModel.Type);
                var infoData = EntityInfoViewSetModel.EntityInfoViewDescriptions.TryGet(entityModel.Type);
                // The name is looked up at level 0, and GetName returns the same name for any
                // level.
                var entityName = infoData.GetName(0);
                
                if (boostConfig != null)
                {
                    View.SetBoostCurrency(CurrencySetModel.GetIcon(boostConfig.CurrencyType));
                    // The cost is picked by the entity's current level from the config's Cost
                    // table.
                    View.SetBoostCost(boostConfig.Cost.TryGet(entityModel.Level));
                    // A TrainingCenter shows the raw configured multiplier, so a multiplier of 2
                    // shows as 2x whatever the research or VIP state. Every other type gets the
                    // research adjustment first and then the VIP adjustment. TimeDuration is read
                    // as hours.
                    View.SetDescription(entityName, entityModel.Type == EntityType.TrainingCenter ? boostConfig.Multiplier : VipService.GetIncreasedBoostRate(ResearchService.GetIncreasedBoostRate(boostConfig.Multiplier)), TimeViewExtension.DisplayTime(System.TimeSpan.FromHours(boostConfig.TimeDuration), 1, false, false));
                }
            }
        }

        public override void OnRemove()
        {
            View.BoostButtonClicked -= HandleBoostButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.ButtonClicked -= HandleSound;
        }
        
        private void HandleBoostButtonClicked()
        {
            // The purchase signal is sent before the dialog hides.
            ConfirmSelectedEntityBoostPurchaseSignal.Dispatch();
            UIController.Hide(UserInterfaceStateType.EntityBoost);
        }

        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.EntityBoost);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
