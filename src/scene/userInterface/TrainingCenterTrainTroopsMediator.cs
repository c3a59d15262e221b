/*
 * Drives the train troops tab. It builds one panel per battle unit type, showing whether the type
 * is unlocked, fits in the remaining housing space and is affordable. Panel clicks become purchase
 * requests, info screens or alert messages. UpdataViewState rebuilds all panel data on
 * registration and whenever a contract changes state or a unit count changes. Housing space counts
 * both trained units and units still in the training queue against the maximum, scaled by the
 * training center's multiplier.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.config;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface {

    public class TrainingCenterTrainTroopsMediator : Mediator {

        #region Injections

        [Inject] public TrainingCenterTrainTroopsView View { get; set; }

        [Inject] public UnitService UnitService { get; set; }

        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject] public IComponentRepository<UnitPriceData, EntityType> UnitPriceDatas { get; set; }

        [Inject] public UIControllerNew UIController { get; set; }

        [Inject] public SelectArmyTroopTypeSignal SelectArmyTroopTypeSignal { get; set; }

        [Inject] public TrainingCenterModel TrainingCenterModel { get; set; }

        [Inject] public CurrencySetModel CurrencySetModel { get; set; }

        [Inject] public AtlasHelper AtlasHelper { get; set; }

        [Inject] public ArmyUnitPurchaseRequestSignal ArmyUnitPurchaseRequestSignal { get; set; }

        [Inject] public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }

        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject] public ContractService ContractService { get; set; }

        [Inject] public NotEnoughFundsSignal NotEnoughFundsSignal { get; set; }

        [Inject] public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        [Inject] public Config Config { get; set; }

        [Inject] public CostService CostService { get; set; }

        [Inject] public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        [Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        #endregion Injections

        #region Methods

        public override void OnRegister() {
            View.ArmyEntityClicked += HandleArmyEntityClicked;
            View.InfoButtonClicked += HandleInfoButtonClicked;
            View.LockedButtonClicked += HandleLockedButtonClicked;
            View.ButtonClicked += HandleSound;
            UnitCountUpdatedSignal.AddListener(OnArmyEntityCountChangedSignal);
            NotEnoughFundsSignal.AddListener(OnNotEnoughFundsSignal);
            ContractStateChangedSignal.AddListener(OnContractStateChanged);

            UpdataViewState();
            View.InitializeTroopsTimeMap(Config.General.ClickRates);
            base.OnRegister();
        }

        private void OnContractStateChanged() {
            UpdataViewState();
        }

        /// Sets the total available housing space, the troop panel availibility and the currency used for purchasing.
        private void UpdataViewState() {
            int battleUnitTakenHousingSpace = UnitService.GetBattleUnitTakenHousingSpace();
            int maximumHousingSpace = UnitService.GetMaximumHousingSpace();
            float housingSpaceMultiplier = TrainingCenterModel.HousingSpaceMultiplier;
            // The total is rounded up: a maximum of 25 with a 0.9 multiplier gives 22.5, so 23.
            int totalHousingSpace = Mathf.CeilToInt(maximumHousingSpace * housingSpaceMultiplier);

            List<Contract> contracts = ListPool<Contract>.Allocate();
            ContractService.GetTroopContracts(contracts);
            int housingSpaceInTrainingQueue = 0;
            // Every contract not yet collected still takes space, so its unit's housing space is
            // added; contracts whose unit type has no model add nothing.
            for (int i = 0; i < contracts.Count; i++) {
                var contract = contracts[i];
                if (contract.State != ContractState.Collected) {
                    var unitType = UnitTypeDatas.GetByID(contract.TargetEntity);
                    var unitModel = UnitService.GetModelByEntityType(unitType.EntityType);
                    if (unitModel != null) {
                        housingSpaceInTrainingQueue += unitModel.HousingSpace;
                    }
                }
            }

            // Queued and trained space together decide which further units still fit.
            int housingSpaceInUse = housingSpaceInTrainingQueue + battleUnitTakenHousingSpace;

            List<TroopPanelData> entitiyPanelData = new List<TroopPanelData>();
            var entityTypes = UnitService.GetBattleUnitTypes();
            for (int i = 0; i < entityTypes.Count; i++) {
                var entityType = entityTypes[i];
                UnitTypeData unitType = null;
                // A type without unit type data gets the locked panel below.
                unitType = UnitTypeDatas.GetByOwner(entityType);
                var entityIconSetData = EntityInfoSetModel.EntityIcons.TryGet(entityType);
                var entityInfoViewData = EntityInfoSetModel.EntityInfoViewDescriptions.TryGet(entityType);
                var unitPriceData = UnitPriceDatas.GetByOwner(entityType);
                TroopPanelData data = null;
                // Locked panels have level 0, a grayscale icon and a price of -1, and are given no
                // entity ID or affordability.
                if (unitType == null) {
                    int defaultUnitLevel = 0;
                    data = new TroopPanelData() {
                        Level = defaultUnitLevel,
                        Icon = AtlasHelper.GetSprite(entityIconSetData.PathGrayscale),
                        Price = -1,
                        Type = entityType,
                        Locked = true
                    };
                } else {
                    int unitTypeDataID = unitType.ID;
                    int unitTypeHousingSpace = UnitService.GetHousingSpaceByUnitTypeDataID(unitType.ID);
                    int unitLevel = unitType.Level;
                    // A unit fits when it would not push usage past the total. With 27 used of 30,
                    // a 3-space unit fits and a 5-space unit does not.
                    bool unitNotToBig = housingSpaceInUse + unitTypeHousingSpace <= totalHousingSpace;
                    // Units that do not fit get a grayscale icon and an inactive panel, and the
                    // currency icon call receives true for them.
                    string panelActivityFlavorIcon = unitNotToBig ? entityIconSetData.Path : entityIconSetData.PathGrayscale;
                    // The price is looked up at the stored level, while the panel shows that level
                    // plus one.
                    Price price = unitPriceData.GetPrice(unitLevel);
                    // The shown price is the reduced training cost, which the currency amount read
                    // below must cover for the price to show as affordable.
                    int reducedPriceInt = CostService.GetReducedArmyTrainingCost(price.Amount);
                    int currencyAmount = CurrencySetModel.GetCurrencyAmount(price.Type);
                    var currencyIcon = CurrencySetModel.GetIcon(price.Type, !unitNotToBig);
                    data = new TroopPanelData() {
                        EntityID = unitTypeDataID,
                        Level = unitLevel + 1,
                        Icon = AtlasHelper.GetSprite(panelActivityFlavorIcon),
                        CurrencyIcon = currencyIcon,
                        Price = reducedPriceInt,
                        IsAffordable = currencyAmount >= reducedPriceInt,
                        Type = entityType,
                        Active = unitNotToBig
                    };
                }
                entitiyPanelData.Add(data);
            }

            View.SetTakenAndMaximumTrainingCenterHousingSpace(housingSpaceInUse, totalHousingSpace);
            View.UpdateTextFields();
            View.SetViewData(entitiyPanelData);
            ListPool<Contract>.Free(ref contracts);
        }

        private void OnArmyEntityCountChangedSignal() {
            UpdataViewState();
        }

        public override void OnRemove() {
            View.ArmyEntityClicked -= HandleArmyEntityClicked;
            View.InfoButtonClicked -= HandleInfoButtonClicked;
            View.LockedButtonClicked -= HandleLockedButtonClicked;
            View.ButtonClicked -= HandleSound;
            ContractStateChangedSignal.RemoveListener(OnContractStateChanged);
            NotEnoughFundsSignal.RemoveListener(OnNotEnoughFundsSignal);
            UnitCountUpdatedSignal.RemoveListener(OnArmyEntityCountChangedSignal);
            base.OnRemove();
        }

        private void OnNotEnoughFundsSignal() {
            // A not-enough-funds signal only tells the view to invalidate its panels; the panel
            // data is not rebuilt here.
            View.InvalidateTroopPanels();
        }

        private void HandleInfoButtonClicked(EntityType entityType) {
            SelectArmyTroopTypeSignal.Dispatch(entityType);
            UIController.Show(UserInterfaceStateType.ArmyEntityInfo);
        }

        private void HandleLockedButtonClicked(EntityType entityType) {
            // The alert gets a single argument, the required training center level plus one, so a
            // stored requirement of 2 shows as 3.
            ConstructAlertMessageSignal.Dispatch(AlertMessageType.TrainingCenterRequired, new List<object>() { UnitService.GetRequiredTrainingCenterLevelForTroop(entityType) + 1 });
        }

        private void HandleArmyEntityClicked(EntityType entityType, int count) {
            // Nothing is requested when the type has no common unit data.
            UnitTypeData unitTypeData = UnitService.GetCommonMutableEntityByType(entityType);
            if (unitTypeData != null) {
                // The list holds one ID per unit to train: a count of 3 for ID 7 sends [7, 7, 7],
                // and a count of 0 sends an empty list.
                List<int> selectedArmyModels = new List<int>();
                for (int i = 0; i < count; i++) {
                    selectedArmyModels.Add(unitTypeData.ID);
                }
                ArmyUnitPurchaseRequestSignal.Dispatch(selectedArmyModels);
            }
        }

        private void HandleSound(UISoundType type) {
            PlaySoundTypeSignal.Dispatch(type);
        }

        #endregion Methods
    }
}
