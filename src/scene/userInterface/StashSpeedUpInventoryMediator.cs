/*
 * Drives the stash's speed-up token panels. On register it lists the token types from the service,
 * sizes the view to that count, binds each panel's buttons to its type, and fills each panel
 * without animation. It then refreshes only the changed token's panel, animated, whenever the
 * token-changed signal fires. Buy clicks record the token in Selection and request a purchase
 * confirmation. Speed-up clicks request activation against the service's current target. View
 * button sounds are forwarded to the sound signal.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.core.pools;
    using jalnemex.strategy.entity;
    using jalnemex.strategy.entity.construction;
    using jalnemex.strategy.entity.laboratory;
    using jalnemex.strategy.entity.obstacle;
    using jalnemex.strategy.localization;
    using jalnemex.strategy.sound;
    using jalnemex.strategy.speedUpToken;
    using strange.extensions.mediation.impl;
    using strange.extensions.signal.impl;
    using System;
    using jalnemex.strategy.services;
    using jalnemex.strategy.contracts.controllers;
    using jalnemex.strategy.missions;
    using jalnemex.strategy.vip;
    using UnityEngine;

    /// <summary>
    /// Stash inventory of speed-up tokens. Buying opens a confirmation; a token added while the
    /// speed-up window has a target is applied by that window.
    /// </summary>
    public class StashSpeedUpInventoryMediator : Mediator
    {
        [Inject]
        public StashSpeedUpInventoryView View { get; set; }

        [Inject]
        public SpeedUpTokenService SpeedUpTokenService { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityRemovedSignal EntityRemovedSignal { get; set; }

        [Inject]
        public EntityUpgradedSignal EntityUpgradedSignal { get; set; }

        [Inject]
        public EntityConstructedSignal EntityConstructedSignal { get; set; }

        [Inject]
        public ObstacleRemovedSignal ObstacleRemovedSignal { get; set; }

        [Inject]
        public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }

        [Inject]
        public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }
        
        [Inject]
        public SpeedUpTokenActivationRequestedSignal SpeedUpTokenActivationRequestedSignal { get; set; }
        
        [Inject]
        public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }
  
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }
        
        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }
        
        [Inject]
        public VipService VipService { get; set; }
        
        [Inject]
        public Quests Quests { get; set; }
        
        [Inject]
        public ExplorationTaskFinishedSignal ExplorationTaskFinishedSignal { get; set; }

        /// <summary>
        /// Nothing in this class changes the flag. Every panel therefore gets onlyBuy true and the
        /// title "Buy", so SpeedUpPanel keeps its Buy button shown and its Speed Up button hidden.
        /// </summary>
        private bool _onlyBuy = true;
        

        public override void OnRegister()
        {
            View.ButtonClicked += HandleSound;
            View.BuyClicked += OnBuyClicked;
            View.SpeedUpClicked += OnSpeedUpClicked;
            

            // The list comes from a pool and is returned at the end of this method, after every
            // read of the types.
            var tokenTypes = ListPool<SpeedUpTokenType>.Allocate();
            SpeedUpTokenService.GetTokenTypes(tokenTypes);
            // Panels beyond the number of token types are deactivated before any are filled.
            View.SetSpeedUpPanelCount(tokenTypes.Count);
            // Panel i is bound to the i-th token type, and the fill loop below uses the same
            // index.
            View.SetSpeedUpPanelButtonCallbacks(tokenTypes);
            
            for (int i = 0; i < tokenTypes.Count; i++)
            {
                SpeedUpTokenType type = tokenTypes[i];
                int count = SpeedUpTokenService.GetInventoryAmount(type);
                SpeedupTokenConfig description = SpeedUpTokenService.GetDescription(type);
                // The first fill passes animate as false, so the counts appear without animation.
                View.SetSpeedUpPanel(i, description.Name, description.Time, description.Description, LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_), count, description.Price, _onlyBuy, _onlyBuy ? "Buy" : "Buy & Use", false);
  
            }
            
            // The listener is added only after the initial fill, so each change updates a panel
            // that is already populated.
            SpeedUpTokenChangedSignal.AddListener(HandleSpeedUpTokenChangedSignal);

            ListPool<SpeedUpTokenType>.Free(ref tokenTypes);
        }

        public override void OnRemove()
        {
            // This mirrors OnRegister, so a removed mediator no longer reacts to token changes or
            // view clicks.
            SpeedUpTokenChangedSignal.RemoveListener(HandleSpeedUpTokenChangedSignal);
            View.ButtonClicked -= HandleSound;
            View.BuyClicked -= OnBuyClicked;
            View.SpeedUpClicked -= OnSpeedUpClicked;
        }

        /// <summary>
        /// Only the changed token's panel is rewritten, with animate true, so SpeedUpPanel animates
        /// when the owned count differs from the one it shows.
        /// </summary>
        private void HandleSpeedUpTokenChangedSignal(SpeedUpTokenType tokenType)
        {
            int count = SpeedUpTokenService.GetInventoryAmount(tokenType);
            SpeedupTokenConfig description = SpeedUpTokenService.GetDescription(tokenType);
            // The configs' IDs count from 1 in the token list's order, which OnRegister's panel
            // positions follow from 0.
            View.SetSpeedUpPanel(description.ID - 1, description.Name, description.Time, description.Description, LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_), count, description.Price, _onlyBuy, _onlyBuy ? "Buy" : "Buy & Use", true);
        }

        void OnSpeedUpClicked(SpeedUpTokenType tokenType)
        {
            Debug.Log("OnSpeedUpClicked " + tokenType);

            // The activation carries whatever target the token service holds at click time.
            SpeedUpTokenActivationRequestedSignal.Dispatch(tokenType, SpeedUpTokenService.GetTarget());
        }

        void OnBuyClicked(SpeedUpTokenType tokenType)
        {
            Debug.Log("OnBuyClicked " + tokenType);

            // The token is stored before the confirmation request is dispatched. Unlike the
            // window's Buy handler, no activation is requested here.
            Selection.SelectedSpeedUpToken = tokenType;
            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.SpeedUpTokenPurchase);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
