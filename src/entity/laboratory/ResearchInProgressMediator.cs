/*
 * Keeps the in-progress research panel in step with the current research contract, refreshing it
 * when the mediator registers and again on each second-passed signal. The view's finish-now button
 * opens a confirmation popup, and its speed-up button opens the speed-up token inventory aimed at
 * research. Each refresh pulls contract, level and time data from the research, upgrade and
 * contract services, then pushes the title, icon, finish-now cost and timing into the view.
 */
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.scene;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchInProgressMediator : Mediator
    {
        [Inject]
        public ResearchInProgressView View { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        /// <summary>
        /// Each dispatch re-runs UpdateResearchState, so the countdown and the finish-now cost are
        /// recomputed once per signal.
        /// </summary>
        [Inject]
        public SecondPassedSignal LaboratorySecondPassedSignal { get; set; }

        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

        [Inject]
        public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public jalnemex.strategy.entity.upgrade.EntityUpgradeService EntityUpgradeService { get; set; }

        public override void OnRegister()
        {
            // These three subscriptions are undone one for one in OnRemove; without that, the
            // handlers would stay attached after the mediator is removed.
            View.FinishNowButtonClicked += HandleFinishNowButtonClicked;
            View.SpeedUpButtonClicked += HandleSpeedUpButtonClicked;
            LaboratorySecondPassedSignal.AddListener(HandleArmyLaboratorySecondPassedSignal);

            // Fills the view at once instead of waiting for the first second-passed signal.
            UpdateResearchState();
        }

        public override void OnRemove()
        {
            View.FinishNowButtonClicked -= HandleFinishNowButtonClicked;
            View.SpeedUpButtonClicked -= HandleSpeedUpButtonClicked;
            LaboratorySecondPassedSignal.RemoveListener(HandleArmyLaboratorySecondPassedSignal);
        }

        private void HandleFinishNowButtonClicked()
        {
            // Research is not finished here; only the popup for the research finish-now
            // confirmation is dispatched.
            RequestConfirmationPopupSignal.Dispatch(ConfirmationType.ResearchFinishNow);
        }

        private void HandleSpeedUpButtonClicked()
        {
            // The target is set before the inventory is shown, so the inventory opens with
            // research as its speed-up target.
            SpeedUpTokenSetModel.Target = SpeedUpTargetType.Research;
            SpeedUpTokenInvetoryController.ShowView();
        }

        private void HandleArmyLaboratorySecondPassedSignal()
        {
            UpdateResearchState();
        }

        private void UpdateResearchState()
        {
            var resContract = ResearchService.GetCurrentResearch();
            // With no research contract, the method returns before touching the view, so the
            // previous text and image stay as they were.
            if (resContract == null)
            {
                return;
            }

            var researchType = (ResearchType) resContract.ContractSubType;

            var level = 0;
            var upgradeToLevel = 0;
            var description = ResearchService.GetInfoDescriptions(researchType);
            var entityName = description.Name;
            var time = 0f;
            // Army troop research reads its name, level and time from the targeted unit type and
            // its upgrade config, and the army research time bonus shortens that time. Every other
            // type reads its own cost table at its current research level.
            if (researchType == ResearchType.ArmyTroop)
            {
                var unit = UnitTypeDatas.GetByID(resContract.TargetEntity);
                entityName =
                    EntityInfoViewSetModel.EntityInfoViewDescriptions[unit.EntityType].NameText;
                level = unit.Level;
                var upgradeConfig = EntityUpgradeService.GetUpgradeConfigEntry(unit.EntityType);
                time = ResearchService.GetReducedArmyResearchTime(upgradeConfig.Time.TryGet(level));
                // Army titles show two levels above the unit's level and other research one above,
                // so unit level 3 reads level 5 while research level 3 reads level 4.
                upgradeToLevel = level + 2;
            }
            else
            {
                var resResearchCosts = ResearchService.GetCostDescriptions(researchType);
                level = ResearchService.GetResearchLevel(researchType);
                time = resResearchCosts.Time.TryGet(level);
                upgradeToLevel = level + 1;
            }

            var timeSpan = ContractService.TimeSpanLeft(resContract);
            var resTotalSeconds = (float) timeSpan.TotalSeconds;
            // The finish-now price is derived from the remaining seconds alone, so it falls as the
            // countdown advances.
            var resFinishNowCost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(resTotalSeconds);
            var resTimeString = TimeViewExtension.DisplayTime(timeSpan);

            View.SetTitleText($"{entityName} level {upgradeToLevel} Research in progress");
            View.SetResearchImage(description.IconPath);

            // The config time is multiplied by 60 and passed with the remaining seconds. The last
            // flag is true when the remaining time fits within the VIP free-finish seconds, e.g.
            // 240 left against 300 free.
            View.UpdateView(resFinishNowCost, time * 60f, resTotalSeconds,
                resTimeString, resTotalSeconds <= VipService.GetFreeFinishSeconds());
        }
    }
}
