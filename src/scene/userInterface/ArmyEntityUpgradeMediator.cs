/*
 * Mediates the army unit upgrade popup. When registered, it reads the selected unit, its upgrade
 * configuration, the laboratory level, currencies and the running research. From these it derives
 * prices, times, header and warning texts and pushes them into ArmyEntityUpgradeView once. View
 * events are subscribed in OnRegister and removed in OnRemove. Upgrade and instant clicks go
 * through ValidateClick, which asks ResearchController for an error before hiding the popup and
 * dispatching a confirmation signal; close, back, finish and speed-up clicks hide the popup and
 * hand over to other screens.
 */
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using jalnemex.strategy.power;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using jalnemex.strategy.sound;
using UnityEngine;

/// <summary>
/// UI element for upgrading an army unit view
/// </summary>
namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyEntityUpgradeMediator : Mediator
    {
        [Inject]
        public ArmyEntityUpgradeView View { get; set; }
        [Inject]
        public Selection Selection { get; set; }
        [Inject]
        public UnitService UnitService { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }
        [Inject]
        public ConfirmResearchPurchaseSignal ConfirmResearchPurchaseSignal { get; set; }
        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }
        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }
        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject]
        public IComponentRepository<StatisticPanelData, EntityType> StatisticPanelDatas { get; set; }
        [Inject]
        public IComponentRepository<DescriptionPanelData, EntityType> DescriptionPanelDatas { get; set; }
        [Inject]
        public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }
        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject]
        public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }
        [Inject]
        public PowerService PowerService { get; set; }
        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        [Inject]
        public ContractService ContractService { get; set; }
        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }
        [Inject]
        public VipService VipService { get; set; }
        [Inject]
        public ExecuteBackButtonSignal ExecuteBackButtonSignal { get; set; }
        [Inject]
        public ResearchController ResearchController { get; set; }

        /// <summary>
        /// All view values are computed only here, at registration; no other method of this
        /// mediator refreshes them, so currency or research changes made while the popup stays open
        /// are not shown until it is registered again.
        /// </summary>
        public override void OnRegister()
        {
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.BackButtonClicked += HandleBackButtonClicked;

            View.ButtonClicked += HandleSound;
            View.UpgradeButtonClicked += HandleUpgradeButtonClicked;
            View.InstantButtonClicked += HandleInstantUpgradeButtonClicked;
            View.FinishButtonClicked += HandleFinishButtonClicked;
            View.SpeedUpButtonClicked += HandleSpeedUpButtonClicked;

            EntityType entityType = this.Selection.SelectedTroopType;
            UnitTypeData commonMutableEntityByType =
                this.UnitService.GetCommonMutableEntityByType(entityType);
            bool researchInProgress = this.ResearchService.IsAnyLaboratoryResearching();
            ResearchType selectedResearchType = this.Selection.SelectedResearch;
            Contract entityResearch = this.ResearchService.GetCurrentResearch();

            // When the unit service returns no data for the selected type, the handlers are still
            // attached but no view field is filled.
            if (commonMutableEntityByType != null)
            {
                // previousLevel is the stored level and level is the one researched next. With a
                // stored level of 2, level is 3, and the header adds one more for display and
                // offers level 4, matching the list item that shows the stored 2 as 3.
                int previousLevel = commonMutableEntityByType.Level;
                int level = commonMutableEntityByType.Level + 1;
                EntityType armyEntityType = commonMutableEntityByType.EntityType;
                EntityInfoViewImmutableModel infoModel = this.EntityInfoSetModel.EntityInfoViewDescriptions[commonMutableEntityByType.EntityType];
                string imageDescription = this.EntityInfoSetModel.ImagePanelDescriptions[commonMutableEntityByType.EntityType];
                // This is the cap reachable with the current army laboratory level.
                // levelMaxReached means the laboratory limits further research, while
                // entityLevelMaxReached below means the unit's own upgrade configuration has no
                // further level.
                int maxLevel = this.ResearchService.GetArmyMaxLevel(armyEntityType, this.EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory)
                    );
                bool levelMaxReached = previousLevel >= maxLevel;
                ArmyResearchUnlockData armyMaxLevelDescription = this.ResearchService.GetArmyMaxLevelDescription(armyEntityType);
                UpgradeConfigEntry entityUpgradeConfig =
                    this.EntityUpgradeService.GetUpgradeConfigEntry(armyEntityType);

                bool entityLevelMaxReached =
                    entityUpgradeConfig.IsMaxLevelReached(previousLevel);

                int playerCurrencyAmount =
                    this.CurrencySetModel.GetCurrencyAmount(entityUpgradeConfig.CurrencyType);

                // Header
                int entityUpgradePrice =
                    entityUpgradeConfig.Price.TryGet(level);

                int researchLevel =
                    this.ResearchService.GetResearchLevel(ResearchType.ArmyResearchTime);

                // Both the configured time and the time after research reductions are kept. The
                // reduced value is what the instant price, the real-time text and the free-finish
                // check use.
                float upgradeTime =
                    entityUpgradeConfig.GetUpgradeTimeInSeconds(level);
                float reducedUpgradeTime = this.ResearchService.GetReducedArmyResearchTime(upgradeTime);

                TimeSpan upgradeTimeSpan = TimeSpan.FromSeconds(upgradeTime);
                TimeSpan reducedUpgradeTimeSpan = TimeSpan.FromSeconds(reducedUpgradeTime);

                View.SetUpgradeTimeValues(
                    TimeViewExtension.DisplayTime(upgradeTimeSpan, 0, true, false),
                    TimeViewExtension.DisplayTime(reducedUpgradeTimeSpan, 3, true, false));

                // displayBoth is true only once ArmyResearchTime has at least one level; without
                // it, only a single row titled with the localized upgrade time is shown.
                View.SetUpgradeTimeTitles(
                    "Original time",
                    "Real time",
                    LocalizationModel.GetLocalizedValue(LocalizationTermType.Upgrade_time),
                    researchLevel > 0);

                // Instant price example: PurchaseModel converts the normal price to 60 rubies, and
                // the reduced time converts to 40 rubies, giving 100. With InstantDiscount 0.25
                // the shown price is CeilToInt(100 * 0.75) = 75, and any fraction rounds up.
                int entityUpgradePriceRubies =
                    this.PurchaseModel.GetCost(entityUpgradeConfig.CurrencyType, entityUpgradePrice);
                int instantEntityUpgradePriceRubies =
                    this.TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(reducedUpgradeTime);
                int originalValue = instantEntityUpgradePriceRubies + entityUpgradePriceRubies;
                View.SetInstantUpgradeCurrency(
                    this.CurrencySetModel.GetIcon(
                            CurrencyType.Ruby
                        , levelMaxReached
                        )
                    );
                View.SetInstantUpgradePrice(
                    Mathf.CeilToInt(originalValue * (1 - entityUpgradeConfig.InstantDiscount))
                    );

                // Without a running research contract TimeSpan.MinValue is used, so a large
                // negative second count is passed to the finish-now conversion.
                TimeSpan researchTimeLeft = entityResearch == null
                    ? TimeSpan.MinValue
                    : this.ContractService.TimeSpanLeft(entityResearch);
                float timeLeftInSeconds = (float) researchTimeLeft.TotalSeconds;
                View.SetFinishNowPrice(
                    this.TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(timeLeftInSeconds)
                );

                // General sets
                View.LoadImagePrefabPanel(imageDescription);

                // Both messages start empty, and each later check may overwrite them, so the last
                // matching check wins.
                string upgradeStateWarningMessage = string.Empty;
                string upgradeStateHeaderMessage = string.Empty;

                // Tells whether the running research belongs to this unit. Only then is the
                // in-progress panel shown and the other-research warning skipped.
                bool currentlyResearching =
                    this.ResearchService.IsEntityResearched(
                        selectedResearchType
                        , commonMutableEntityByType.ID
                        );

                if (researchInProgress)
                {
                    if (!currentlyResearching)
                    {
                        upgradeStateWarningMessage = "Other research in progress!";
                    }

                    upgradeStateHeaderMessage = string.Format("{0} {1}"
                        , infoModel.GetName(level + 1)
                        , string.Format
                            (
                                "{0} {1}"
                                , LocalizationModel.GetLocalizedValue(
                                    LocalizationModel.GetLocalizedValue(LocalizationTermType.Level)
                                )
                                , level + 1
                            )
                    );
                }

                // The laboratory requirement replaces the other-research warning. The required
                // level comes back as a stored level and is shown one higher.
                if (levelMaxReached)
                {
                    upgradeStateWarningMessage = string.Format("Level {0} Research Center Required"
                        , armyMaxLevelDescription
                            .GetRequiredArmyLaboratoryLevelForUpgrade(level) + 1
                        );
                }

                // This branch sets the header in every case. Below the configured maximum it is
                // the localized upgrade question with the displayed next level. At the maximum it
                // is the unit name with its current displayed level, plus a warning that replaces
                // both earlier warnings.
                if (!entityLevelMaxReached)
                {
                    upgradeStateHeaderMessage = string.Format(
                        LocalizationModel.GetLocalizedValue(LocalizationTermType.Upgrade_to_level__0_QSTN)
                        , level + 1);
                }
                else
                {
                    upgradeStateHeaderMessage = string.Format("{0} {1}"
                        , infoModel.GetName(previousLevel + 1)
                        , string.Format
                        (
                            "{0} {1}"
                            , LocalizationModel.GetLocalizedValue(
                                LocalizationModel.GetLocalizedValue(LocalizationTermType.Level)
                            )
                            , previousLevel + 1
                        )

                    );

                    upgradeStateWarningMessage = "Reseach Max level reached!!";
                }


                // Normal state stuff
                View.SetUpgradeCurrency(
                    this.CurrencySetModel.GetIcon(
                        entityUpgradeConfig.CurrencyType
                        , researchInProgress || levelMaxReached
                    )
                );

                View.SetUpgradePrice
                (entityUpgradePrice);

                View.SetPower(
                    this.PowerService.GetEntityPowerAtLevel(armyEntityType, level));

                // The balance in the configured currency is compared with the raw price, not its
                // ruby conversion. This color is set before SetUpgradeButtonInteractable, which
                // keeps it only when the button is active.
                View.SetUpgradePriceCanAfford(playerCurrencyAmount >= entityUpgradePrice);
                // Normal research is blocked by the laboratory cap or by any running research; the
                // instant option is blocked only by the laboratory cap.
                View.SetUpgradeButtonInteractable(!levelMaxReached && !researchInProgress);
                View.SetInstantUpgradeButtonInteractable(!levelMaxReached);
                // Runs after the price setters because, at the configured maximum, it clears both
                // price texts they wrote.
                View.SetLevelMaxReached(
                    entityLevelMaxReached);

                // General
                View.SetHeader(
                    upgradeStateHeaderMessage);

                View.SetWarningText(upgradeStateWarningMessage);
                View.SetResearchInProgress(researchInProgress && currentlyResearching);
                // Free finish replaces the speed-up button when the reduced time fits the VIP
                // allowance, for example 240 seconds against a 300-second allowance.
                View.SetFreeFinishActive(reducedUpgradeTime <= VipService.GetFreeFinishSeconds());
            }
        }
        
        /// <summary>
        /// Re-reads the selection at click time and asks ResearchController whether the research
        /// may start. Only with no error is the popup hidden and a follow-up dispatched. The normal
        /// path sends a research purchase confirmation for the unit's ID, and the instant path
        /// requests an instant-upgrade confirmation popup.
        /// </summary>
        private void ValidateClick(bool isInstantButtonClick = false)
        {
            EntityType entityType = this.Selection.SelectedTroopType;
            ResearchType selectedResearchType = this.Selection.SelectedResearch;
            UnitTypeData commonMutableEntityByType
                = this.UnitService.GetCommonMutableEntityByType(entityType);
            var researchError = ResearchController.GetExecuteResearchError(
                selectedResearchType
                , commonMutableEntityByType.ID
                );

            if (researchError.Type == ResearchController.ResearchError.ErrorType.None)
            {
                this.UIController.Hide(UserInterfaceStateType.ArmyEntityUpgrade);
                if (!isInstantButtonClick)
                {
                    ConfirmResearchPurchaseSignal.Dispatch(ResearchType.ArmyTroop,commonMutableEntityByType.ID);
                }
                else
                {
                    this.RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResearchInstantUpgrade);
                }
            }
            else
            {
                string errorMessage = string.Empty;
                // Maps each listed error to the same texts OnRegister shows as warnings; the
                // facility-level case uses the level value carried by the error.
                switch (researchError.Type)
                {
                    case ResearchController.ResearchError.ErrorType.UNKNOWN_ENTITY_ID:
                        errorMessage = "Unknown entity type";
                        break;
                    case ResearchController.ResearchError.ErrorType.OTHER_RESEARCH_IN_PROGRESS:
                        errorMessage = "Other research in progress!";
                        break;
                    case ResearchController.ResearchError.ErrorType.MAX_LEVEL_REACHED:
                        errorMessage = "Reseach Max level reached!!";
                        break;
                    case ResearchController.ResearchError.ErrorType.RESEARCH_FACILITY_LEVEL:
                        errorMessage = string.Format(
                            "Level {0} Research Center Required", researchError.Value);
                        break;
                }

                // The alert payload is an ordered list: the message text first, then the alert
                // type.
                this.ConstructAlertMessageSignal.Dispatch(AlertMessageType.StaticText
                    , new List<object> {errorMessage, AlertType.Error});
            }
        }
        
        /// <summary>
        /// Unsubscribes every handler added in OnRegister so the view's events no longer call into
        /// this mediator after removal.
        /// </summary>
        public override void OnRemove()
        {
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.BackButtonClicked -= HandleBackButtonClicked;

            View.UpgradeButtonClicked -= HandleUpgradeButtonClicked;
            View.InstantButtonClicked -= HandleInstantUpgradeButtonClicked;
            View.FinishButtonClicked -= HandleFinishButtonClicked;
            View.SpeedUpButtonClicked -= HandleSpeedUpButtonClicked;
            View.ButtonClicked -= HandleSound;
        }

        /// <summary>
        /// Closes the whole research flow: this popup, the army research list and the laboratory
        /// screen.
        /// </summary>
        private void HandleCloseButtonClicked()
        {
            this.UIController.Hide(UserInterfaceStateType.ArmyEntityUpgrade);

            this.UIController.Hide(UserInterfaceStateType.ArmyResearch);
            this.UIController.Hide(UserInterfaceStateType.ResearchLaboratory);
        }

        /// <summary>
        /// Back goes one step by hiding only this popup, leaving the army research list open.
        /// </summary>
        private void HandleBackButtonClicked()
        {
            this.UIController.Hide(UserInterfaceStateType.ArmyEntityUpgrade);
        }

        private void HandleUpgradeButtonClicked()
        {
            ValidateClick();
        }

        private void HandleInstantUpgradeButtonClicked()
        {
            ValidateClick(true);
        }

        /// <summary>
        /// Only closes the popup and requests the finish-now confirmation; no currency is spent in
        /// this handler.
        /// </summary>
        private void HandleFinishButtonClicked()
        {
            this.UIController.Hide(UserInterfaceStateType.ArmyEntityUpgrade);

            this.RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResearchFinishNow);
        }
        
        /// <summary>
        /// The target is set before ShowView so the token inventory opens aimed at research rather
        /// than at whatever target it held before.
        /// </summary>
        private void HandleSpeedUpButtonClicked()
        {
            this.UIController.Hide(UserInterfaceStateType.ArmyEntityUpgrade);
            this.SpeedUpTokenSetModel.Target = SpeedUpTargetType.Research;
            this.SpeedUpTokenInvetoryController.ShowView();
        }
        
        /// <summary>
        /// View button clicks carry a sound type that is forwarded unchanged to the sound signal.
        /// </summary>
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
