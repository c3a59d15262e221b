/*
 * Drives the army research screen: on register it fills the troop list with one entry per battle
 * unit type and, when a unit research contract is running, switches the view to its progress
 * panel. GetViewDatas builds the troop entries from each unit's stored data, its upgrade config,
 * the army laboratory level and the player's currency, and they are rebuilt whenever a research
 * finishes. A seconds-passed laboratory signal refreshes only the remaining time and the
 * free-finish switch. View events and three signals are subscribed in OnRegister and released in
 * OnRemove. Button clicks are passed on as UI state changes, popup requests or sound signals.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyResearchMediator : Mediator
    {
        [Inject] public ArmyResearchView View { get; set; }
        [Inject] public LaboratorySetModel LaboratorySetModel { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
        [Inject] public LocalizationModel LocalizationModel { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public TimeConversionSetModel TimeConversionSetModel { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }
        [Inject] public SelectArmyTroopTypeSignal SelectArmyTroopTypeSignal { get; set; }
        [Inject] public SecondPassedSignal LaboratorySecondPassedSignal { get; set; }
        [Inject] public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }
        [Inject] public ResearchTypeUpgradeStartedSignal ResearchTypeUpgradeStartedSignal { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public AtlasHelper AtlasHelper { get; set; }

        [Inject] public UnitService UnitService { get; set; }
        [Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public ExecuteBackButtonSignal ExecuteBackButtonSignal { get; set; }

        [Inject] public EntityUpgradeService EntityUpgradeService { get; set; }

        [Inject] public ContractService ContractService { get; set; }

        /// <summary>
        /// The header is set to the choose prompt before SetLaboratoryViewData runs, so when a unit
        /// research is running, the in-progress header written there is the one left showing.
        /// </summary>
        public override void OnRegister()
        {
            View.ArmyEntityClicked += HandleArmyEntityClicked;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.BackButtonClicked += HandleBackButtonClicked;
            View.FinishNowButtonClicked += HandleFinishNowButtonClicked;
            View.SpeedUpButtonClicked += HandleSpeedUpButtonClicked;
            View.ButtonClicked += HandleSound;
            ResearchTypeUpgradeStartedSignal.AddListener(HandleResearchTypeUpgradeStartedSignal);
            ResearchTypeUpgradedSignal.AddListener(HandleResearchTypeUpgradedSignal);
            LaboratorySecondPassedSignal.AddListener(HandleArmyLaboratorySecondPassedSignal);

            SetTroopViewData();

            View.SetHeader(LocalizationModel.GetLocalizedValue(LocalizationTermType.Choose_what_to_upgrade));

            SetLaboratoryViewData();
        }

        public void SetTroopViewData()
        {
            List<ArmyResearchView.ViewData> viewDatas = GetViewDatas();

            View.SetViewData(viewDatas);
        }

        /// <summary>
        /// Builds one entry per battle unit type, in the order UnitService returns them, which is
        /// also the order in which the view assigns them to panels. A type with no stored unit data
        /// becomes a locked entry; otherwise the price, affordability, icons and flags come from
        /// the next level. The research-in-progress check and the army laboratory level are read
        /// once before the loop and shared by every entry.
        /// </summary>
        private List<ArmyResearchView.ViewData> GetViewDatas()
        {
            List<ArmyResearchView.ViewData> datas = new List<ArmyResearchView.ViewData>();

            List<EntityType> battleUnitTypes = UnitService.GetBattleUnitTypes();
            bool isAnyResearchInProgress = ResearchService.IsAnyLaboratoryResearching();

            int armyLabLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.ArmyLaboratory);

            for (int i = 0; i < battleUnitTypes.Count; i++)
            {
                EntityType type = battleUnitTypes[i];

                UnitTypeData unitTypeData = null;
                unitTypeData = UnitTypeDatas.GetByOwner(type);
                EntityIconImmutableModel entityIcon = EntityInfoSetModel.EntityIcons.TryGet(type);

                UpgradeConfigEntry upgradeConfig = EntityUpgradeService.GetUpgradeConfigEntry(type);

                ArmyResearchUnlockData armyResearchUnlockData = ResearchService.GetArmyMaxLevelDescription(type);
                // upgradeConfig is dereferenced for every type, locked ones included, so each
                // battle unit type needs an upgrade config entry.
                int currencyAmount = CurrencySetModel.GetCurrencyAmount(upgradeConfig.CurrencyType);
                ArmyResearchView.ViewData data = null;
                // No stored data means the type is locked: it gets the grayscale icon, level 0 and
                // price -1, and the remaining flags stay false.
                if (unitTypeData == null)
                {
                    int x = 0;

                    data = new ArmyResearchView.ViewData()
                    {
                        Level = x,
                        EntityIcon = AtlasHelper.GetSprite(entityIcon.PathGrayscale),
                        Price = -1,
                        Type = type,
                        Locked = true
                    };
                }
                else
                {
                    int upgradeLevel = unitTypeData.Level;
                    UpgradeConfigEntry upgradeConfigForDebug = EntityUpgradeService.GetUpgradeConfigEntry(unitTypeData.EntityType);

                    int resID = unitTypeData.ID;
                    int rawLevel = unitTypeData.Level;
                    // Prices and required laboratory levels are looked up for the next level, so a
                    // unit at level 2 is priced and gated by the entries for level 3.
                    int targetLevel = rawLevel + 1;
                    // Compares the current level with the cap that ResearchService gives for this
                    // type at the current army laboratory level; at or above the cap the icon
                    // turns grayscale.
                    bool upgradable = rawLevel < ResearchService.GetArmyMaxLevel(type, armyLabLevel);
                    bool notinprogress = ResearchService.IsEntityResearched(ResearchType.ArmyTroop, resID);
                    string iconPathToUse = upgradable ? entityIcon.Path : entityIcon.PathGrayscale;
                    // When IsEntityResearched returns false for this unit and some laboratory is
                    // researching, the icon is also grayed out; the same condition goes to the
                    // view as NotInProgress.
                    if (!notinprogress && isAnyResearchInProgress)
                    {
                        iconPathToUse = entityIcon.PathGrayscale;
                    }

                    int armyEntityPriceToUse = upgradeConfig.Price.TryGet(targetLevel);
                    // With 500 of the config's currency and a price of 400 at the target level,
                    // IsAffordable is true; with 399 it is false. The currency icon is requested
                    // in grayscale exactly when the entity icon ended up grayscale, so both dim
                    // together. LevelRequired adds one to the laboratory level reported for the
                    // target level, so a reported 4 is shown as 5.
                    data = new ArmyResearchView.ViewData()
                    {
                        Type = type,
                        Level = upgradeLevel,
                        Price = armyEntityPriceToUse,
                        IsAffordable = currencyAmount >= armyEntityPriceToUse,
                        CurrencyIcon = CurrencySetModel.GetIcon(upgradeConfig.CurrencyType, iconPathToUse == entityIcon.PathGrayscale),
                        LevelRequired = armyResearchUnlockData.GetRequiredArmyLaboratoryLevelForUpgrade(targetLevel) + 1,
                        LevelMaxed = upgradeConfigForDebug.IsMaxLevelReached(unitTypeData.Level),
                        Upgradable = upgradable,
                        NotInProgress = !notinprogress && isAnyResearchInProgress,
                        EntityIcon = AtlasHelper.GetSprite(iconPathToUse)
                    };
                }
                datas.Add(data);
            }

            return datas;
        }

        /// <summary>
        /// Undoes every subscription made in OnRegister, so no handler touches this view or its
        /// data after the mediator is removed.
        /// </summary>
        public override void OnRemove()
        {
            View.ArmyEntityClicked -= HandleArmyEntityClicked;
            View.BackButtonClicked -= HandleBackButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.FinishNowButtonClicked -= HandleFinishNowButtonClicked;
            View.SpeedUpButtonClicked -= HandleSpeedUpButtonClicked;
            View.ButtonClicked -= HandleSound;
            ResearchTypeUpgradeStartedSignal.RemoveListener(HandleResearchTypeUpgradeStartedSignal);
            ResearchTypeUpgradedSignal.RemoveListener(HandleResearchTypeUpgradedSignal);
            LaboratorySecondPassedSignal.RemoveListener(HandleArmyLaboratorySecondPassedSignal);
        }

        /// <summary>
        /// Starting a research switches the view to its progress panel through
        /// SetLaboratoryViewData.
        /// </summary>
        private void HandleResearchTypeUpgradeStartedSignal(ResearchType type, int targetID)
        {
            SetLaboratoryViewData();
        }

        /// <summary>
        /// Shows the progress panel only for a contract that is running and is a unit contract; any
        /// other case, including no contract at all, returns the view to the idle panel. The
        /// finish-now price is converted from the remaining seconds through TimeConversionSetModel
        /// and is shown with the ruby icon.
        /// </summary>
        private void SetLaboratoryViewData()
        {
            EntityMutableModel selectedInstance = EntityService.GetSelectedInstance();
            Contract currentResearches = ResearchService.GetCurrentResearch();

            if (currentResearches != null
                && currentResearches.State == ContractState.Running
                && currentResearches.ContractSubType == (int)ContractSubType.UnitContract
                )
            {
                UnitTypeData unitTypeData = null;
                // The contract's TargetEntity is used as the unit data ID, so a running unit
                // contract must point at stored unit data.
                unitTypeData = UnitTypeDatas.GetByID(currentResearches.TargetEntity);
                int level = unitTypeData.Level;
                EntityInfoViewImmutableModel info = EntityInfoSetModel.EntityInfoViewDescriptions[unitTypeData.EntityType];
                EntityIconImmutableModel entityIcon = EntityInfoSetModel.EntityIcons[unitTypeData.EntityType];
                TimeSpan remainingTime = ContractService.TimeSpanLeft(currentResearches);
                // The label combines the entity name with the localized level word and a number,
                // the latter inside a smaller TextMeshPro size tag.
                string researchingEntityText = string.Format("{0} <size=20>({1} {2})</size>", info.GetName(level + 1), LocalizationModel.GetLocalizedValue(LocalizationTermType.Level), level + 2);

                int price = TimeConversionSetModel.
                    GetCurrencyAmountFromTimeInSeconds((float)remainingTime.TotalSeconds);
                CurrencyType currencyType = CurrencyType.Ruby;
                // When the remaining time is within the VIP free-finish allowance, the view shows
                // the free-finish panel instead of the speed-up button; with an allowance of 300
                // seconds, 300 seconds left qualifies and 301 does not.
                View.SetFreeFinishActive(remainingTime.TotalSeconds <= VipService.GetFreeFinishSeconds());
                View.InitializeResearch(price, researchingEntityText, TimeViewExtension.DisplayTime(remainingTime, 0), CurrencySetModel.GetIcon(currencyType));
                View.SetUpgradingEntityIcon(AtlasHelper.GetSprite(entityIcon.PathWithBackground));
                // Set last, so it replaces the choose prompt that OnRegister wrote first.
                View.SetHeader(LocalizationModel.GetLocalizedValue(LocalizationTermType.UpgradeInProgress));
            }
            else
            {
                // Shows the idle panel and hides the progress panel.
                View.UpgradeScreenEnabled(false);
            }
        }

        /// <summary>
        /// The type is dispatched before the upgrade screen is shown, so listeners already hold it
        /// when that screen opens.
        /// </summary>
        private void HandleArmyEntityClicked(EntityType entityType)
        {
            SelectArmyTroopTypeSignal.Dispatch(entityType);
            UIController.Show(UserInterfaceStateType.ArmyEntityUpgrade);
        }

        /// <summary>
        /// Runs on each tick of the laboratory signal and does nothing unless a running unit
        /// contract exists; it only rewrites the time text and the free-finish switch.
        /// </summary>
        private void HandleArmyLaboratorySecondPassedSignal()
        {
            EntityMutableModel selectedInstance = EntityService.GetSelectedInstance();
            Contract currentResearches = ResearchService.GetCurrentResearch();
            if (currentResearches != null
                && currentResearches.State == ContractState.Running
                && currentResearches.ContractSubType == (int)ContractSubType.UnitContract
                )
            {
                TimeSpan time = ContractService.TimeSpanLeft(currentResearches);

                View.UpdateResearchTimeLeftText(TimeViewExtension.DisplayTime(time, 0));
                View.SetFreeFinishActive(time.TotalSeconds <= VipService.GetFreeFinishSeconds());
            }
        }

        /// <summary>
        /// Close also hides the research laboratory screen, while back hides only this screen and
        /// leaves the laboratory open.
        /// </summary>
        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.ArmyResearch);
            UIController.Hide(UserInterfaceStateType.ResearchLaboratory);
        }

        private void HandleBackButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.ArmyResearch);
        }

        private void HandleFinishNowButtonClicked()
        {
            // Asks for a confirmation popup of the finish-now type and does not finish anything
            // itself.
            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResearchFinishNow);
        }

        private void HandleSpeedUpButtonClicked()
        {
            // The shared model's target is set to research before the token inventory is shown, so
            // the target is already in place when that view opens.
            SpeedUpTokenSetModel.Target = SpeedUpTargetType.Research;
            SpeedUpTokenInvetoryController.ShowView();
        }

        /// <summary>
        /// A finished research rebuilds every troop entry, hides the progress panel through
        /// ArmyEntityUpgraded and restores the choose prompt.
        /// </summary>
        private void HandleResearchTypeUpgradedSignal(ResearchType type, int entityID)
        {
            View.ArmyEntityUpgraded(GetViewDatas());
            View.SetHeader(LocalizationModel.GetLocalizedValue(LocalizationTermType.Choose_what_to_upgrade));
        }

        /// <summary>
        /// Passes the view's button sounds on as a sound signal.
        /// </summary>
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
