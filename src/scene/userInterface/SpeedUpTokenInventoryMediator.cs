/*
 * Mediates the speed-up token inventory popup. It turns view clicks into purchase-confirmation and
 * token-activation signals, and keeps the token panels and the top target panel filled from
 * SpeedUpTokenService. OnRegister loads the token type list once and sizes the panels to it. Each
 * time the popup is enabled, the panels, their button callbacks and the top panel are rebuilt from
 * that list. Game signals about the current target (selected entity, research, troop contracts)
 * close the popup once there is nothing left to speed up. A token added while a target is set is
 * activated at once.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.speedUpToken;
using strange.extensions.mediation.impl;
using System;
using jalnemex.strategy.contracts.controllers;

namespace jalnemex.strategy.scene.userInterface
{
    public class SpeedUpTokenInventoryMediator : Mediator
    {
        [Inject]
        public SpeedUpTokenInventoryView View { get; set; }

        [Inject]
        public SpeedUpTokenService SpeedUpTokenService { get; set; }

        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityRemovedSignal EntityRemovedSignal { get; set; }

        [Inject]
        public EntityUpgradedSignal EntityUpgradedSignal { get; set; }

        [Inject]
        public entity.construction.EntityConstructedSignal EntityConstructedSignal { get; set; }

        [Inject]
        public entity.obstacle.ObstacleRemovedSignal ObstacleRemovedSignal { get; set; }

        [Inject]
        public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }

        [Inject]
        public SpeedUpTokenAddedSignal SpeedUpTokenAddedSignal { get; set; }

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

        /// <summary>
        /// Token types in panel order. OnRegister fills it once, and OnEnabled and the change
        /// handler then use it to map a type to its panel index.
        /// </summary>
        private readonly System.Collections.Generic.List<SpeedUpTokenType> _tokenTypes = new System.Collections.Generic.List<SpeedUpTokenType>();

        /// <summary>
        /// Panels are filled in the order given by GetTokenTypes. The same list gives the index used
        /// later, so both agree on the order.
        /// </summary>
        public override void OnRegister()
        {
            // The close and background buttons both hide the popup through UIController.
            View.CloseButton.onClick.AddListener(HandleCloseButton);
            View.BackgroundButton.onClick.AddListener(HandleCloseButton);
            // Panel clicks arrive through the view's events and are forwarded as signals by
            // OnBuyClicked and OnSpeedUpClicked.
            View.ButtonClicked += HandleSound;
            View.BuyClicked += OnBuyClicked;
            View.SpeedUpClicked += OnSpeedUpClicked;

            var tokenTypes = _tokenTypes;
            // The service fills the shared list in place, and its order fixes which panel shows
            // which token type.
            SpeedUpTokenService.GetTokenTypes(tokenTypes);
            // Panels past the token count are hidden; for example, 4 panels and 3 types leave the
            // fourth panel inactive.
            View.SetSpeedUpPanelCount(tokenTypes.Count);

            // Every listener added here is removed in OnRemove, so a new one must be added to
            // both.
            EntityUpgradedSignal.AddListener(HandleEntityUpgradedSignal);
            ResearchTypeUpgradedSignal.AddListener(HandleResearchTypeUpgradedSignal);
            EntityConstructedSignal.AddListener(HandleEntityConstructedSignal);
            EntityRemovedSignal.AddListener(HandleEntityRemovedSignal);
            ObstacleRemovedSignal.AddListener(HandleObstacleRemovedSignal);
            SpeedUpTokenChangedSignal.AddListener(HandleSpeedUpTokenChangedSignal);
            SpeedUpTokenAddedSignal.AddListener(HandleSpeedUpTokenAddedSignal);
            ContractStateChangedSignal.AddListener(OnContractStateChanged);
        }

        /// <summary>
        /// The popup is kept between openings, so its panels, their button callbacks (which the
        /// view removes as it hides) and its target are set each time it opens.
        /// </summary>
        public override void OnEnabled()
        {
            base.OnEnabled();

            var tokenTypes = _tokenTypes;
            // Binds each panel index to the token type at the same index in _tokenTypes.
            View.SetSpeedUpPanelButtonCallbacks(tokenTypes);
            // With no target there is nothing to apply a token to, so the panels offer plain
            // buying only; with a target, the buy button reads Buy & Use.
            bool onlyBuyAllowed = SpeedUpTokenService.GetTarget() == SpeedUpTargetType.None;
            for (int i = 0; i < tokenTypes.Count; ++i)
            {
                var type = tokenTypes[i];
                var count = SpeedUpTokenService.GetInventoryAmount(type);
                var description = SpeedUpTokenService.GetDescription(type);

                View.SetSpeedUpPanel(
                    i,
                    description.Name,
                    description.Time,
                    description.Description,
                    LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_),
                    count,
                    description.Price,
                    onlyBuyAllowed,
                    onlyBuyAllowed ? "Buy" : "Buy & Use");
            }

            // A null description means there is no target, so the top panel is hidden and the
            // scroll area is set to its full-height offset.
            var target = SpeedUpTokenService.GetTargetDescription();
            if (target != null)
            {
                var data = new SpeedUpInventoryTopPanel.ViewData();
                data.Name = target.Name;
                data.DescriptionText = target.DescriptionText;
                data.Icon = AtlasHelper.GetSprite(target.IconPath);

                View.SpeedUpInventoryTopPanel.UpdateView(data);
                // Sets the timer right away; Update keeps it current in the frames that follow.
                SetTimer(target);
                View.ShowTopPanel();
            }
            else
            {
                View.HideTopPanel();
            }
        }

        /// <summary>
        /// The target ends as the popup closes, so a token bought later (in the item shop) stays
        /// in stock.
        /// </summary>
        public override void OnDisabled()
        {
            SpeedUpTokenSetModel.Target = SpeedUpTargetType.None;
            base.OnDisabled();
        }

        public override void OnRemove()
        {
            EntityUpgradedSignal.RemoveListener(HandleEntityUpgradedSignal);
            EntityConstructedSignal.RemoveListener(HandleEntityConstructedSignal);
            EntityRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            ObstacleRemovedSignal.RemoveListener(HandleObstacleRemovedSignal);
            ResearchTypeUpgradedSignal.RemoveListener(HandleResearchTypeUpgradedSignal);
            SpeedUpTokenChangedSignal.RemoveListener(HandleSpeedUpTokenChangedSignal);
            SpeedUpTokenAddedSignal.RemoveListener(HandleSpeedUpTokenAddedSignal);
            ContractStateChangedSignal.RemoveListener(OnContractStateChanged);
        
            View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);
            View.ButtonClicked -= HandleSound;
            View.BuyClicked -= OnBuyClicked;
            View.SpeedUpClicked -= OnSpeedUpClicked;
        }

        /// <summary>
        /// Closes the popup when it targets troops and the troop contract time has reached 0 or
        /// below, since nothing is left to speed up.
        /// </summary>
        private void OnContractStateChanged()
        {
            if (SpeedUpTokenService.GetTarget() == SpeedUpTargetType.Troops)
            {
                var time = ContractService.GetTroopContractsTime();
                if (time <= 0)
                {
                    HandleCloseButton();
                }
            }
        }

        /// <summary>
        /// A token added while a target is set is activated at once, along the same path as the
        /// speed-up button; with no target, this handler does nothing.
        /// </summary>
        private void HandleSpeedUpTokenAddedSignal(SpeedUpTokenType tokenType)
        {
            if (SpeedUpTokenService.GetTarget() != SpeedUpTargetType.None)
            {
                OnSpeedUpClicked(tokenType);
            }
        }
        
        /// <summary>
        /// Refreshes only the panel of the changed type. The panel index comes from the token list,
        /// not from the signal.
        /// </summary>
        private void HandleSpeedUpTokenChangedSignal(SpeedUpTokenType tokenType)
        {
            var count = SpeedUpTokenService.GetInventoryAmount(tokenType);
            var description = SpeedUpTokenService.GetDescription(tokenType);
            // IndexOf returns -1 for a type that is not in the list, and SetSpeedUpPanel ignores
            // out-of-range indices, so such a change updates no panel.
            int tokenTypeIndex = _tokenTypes.IndexOf(tokenType);
            // Uses the same Buy or Buy & Use choice as OnEnabled, so the refreshed panel matches
            // the others.
            bool onlyBuyAllowed = SpeedUpTokenService.GetTarget() == SpeedUpTargetType.None;

            View.SetSpeedUpPanel(
                tokenTypeIndex,
                description.Name,
                description.Time,
                description.Description,
                LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_),
                count,
                description.Price,
                onlyBuyAllowed,
                onlyBuyAllowed ? "Buy" : "Buy & Use");
        }

        /// <summary>
        /// An entity target is matched through the selected entity ID; once that obstacle is
        /// removed there is nothing to speed up, so the popup closes.
        /// </summary>
        private void HandleObstacleRemovedSignal(int entityID, EntityType arg2)
        {
            if (SpeedUpTokenService.GetTarget() == SpeedUpTargetType.Entity && entityID == EntityService.GetSelectedEntityID())
            {
                HandleCloseButton();
            }
        }

        /// <summary>
        /// Any research upgrade closes a research-targeted popup; the research type and target ID
        /// are not checked.
        /// </summary>
        private void HandleResearchTypeUpgradedSignal(ResearchType researchType, int targetID)
        {
            if (SpeedUpTokenService.GetTarget() == SpeedUpTargetType.Research)
            {
                HandleCloseButton();
            }
        }

        /// <summary>
        /// Follows the same rule as the obstacle handler, here for a removed entity.
        /// </summary>
        private void HandleEntityRemovedSignal(int entityID)
        {
            if (SpeedUpTokenService.GetTarget() == SpeedUpTargetType.Entity && entityID == EntityService.GetSelectedEntityID())
            {
                HandleCloseButton();
            }
        }

        /// <summary>
        /// When the selected entity is upgraded, an entity-targeted popup closes.
        /// </summary>
        private void HandleEntityUpgradedSignal(int entityID)
        {
            if (SpeedUpTokenService.GetTarget() == SpeedUpTargetType.Entity && entityID == EntityService.GetSelectedEntityID())
            {
                HandleCloseButton();
            }
        }

        /// <summary>
        /// Unlike the other entity handlers, this one closes the popup whenever the selected entity
        /// is constructed, whatever the target type.
        /// </summary>
        private void HandleEntityConstructedSignal(int entityID)
        {
            if (entityID == EntityService.GetSelectedEntityID())
            {
                HandleCloseButton();
            }
        }

        /// <summary>
        /// Requests activation of the token against the current target; the activation itself is
        /// left to whatever handles the signal.
        /// </summary>
        private void OnSpeedUpClicked(SpeedUpTokenType tokenType)
        {
            UnityEngine.Debug.Log("OnSpeedUpClicked " + tokenType);
            SpeedUpTokenActivationRequestedSignal.Dispatch(tokenType, SpeedUpTokenService.GetTarget());
        }

        private void OnBuyClicked(SpeedUpTokenType tokenType)
        {
            UnityEngine.Debug.Log("OnBuyClicked " + tokenType);
            // The token is stored before the dispatch, so anything reacting to the confirmation
            // request already sees which token was chosen.
            Selection.SelectedSpeedUpToken = tokenType;
            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.SpeedUpTokenPurchase);
        }

        /// <summary>
        /// Every close path in this mediator goes through here.
        /// </summary>
        private void HandleCloseButton()
        {
            UIController.Hide(UserInterfaceStateType.SpeedUpTokenInventory);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
        /// <summary>
        /// Runs each frame and keeps the top panel's countdown and progress value current while a
        /// target exists.
        /// </summary>
        private void Update()
        {
            var target = SpeedUpTokenService.GetTargetDescription();
            if (target != null)
            {
                SetTimer(target);
            }
        }

        /// <summary>
        /// Remaining time is EndTime minus the current time. Progress is the elapsed share of
        /// TotalTimeInSeconds plus DeltaTimeInSeconds; for example, a total of 100 s with 40 s left
        /// gives (100 - 40) / 100 = 0.6.
        /// </summary>
        private void SetTimer(TargetDescription target)
        {
            var endTimeUTC = target.EndTime;
            var currentTimeUTC = DateTime.Now;
            var timeSpan = endTimeUTC.Subtract(currentTimeUTC);

            var timeString = TimeViewExtension.DisplayTime(timeSpan, 3, false);
            var totalTime = target.TotalTimeInSeconds + target.DeltaTimeInSeconds;
            var progress = (totalTime - timeSpan.TotalSeconds) / totalTime;

            View.SpeedUpInventoryTopPanel.UpdateTimer(timeString, (float)progress);
        }
    }
}
