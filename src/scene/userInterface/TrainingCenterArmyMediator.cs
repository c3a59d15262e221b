/*
 * Fills the army tab of the training center with two lists of panels: trained troops grouped by
 * unit type, and queued troops that still fit in the free housing space. When the view raises
 * UpdateView, both lists are rebuilt. A unit count change rebuilds only the trained list, and
 * Unity's per-frame Update rebuilds the queued list so its progress fills keep moving. Panel data
 * is built in pooled objects, handed to the view and returned to the pools within the same call.
 * Remove and sound clicks from the view go out as signals.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.config;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface {

    public class TrainingCenterArmyMediator : Mediator {

        #region Injections

        [Inject] public TrainingCenterArmyView View { get; set; }

        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject] public AtlasHelper AtlasHelper { get; set; }

        [Inject] public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }

        [Inject] public RemoveArmyEntitySignal RemoveArmyEntitySignal { get; set; }

        [Inject] public UIControllerNew UIController { get; set; }

        [Inject] public IReadOnlyRepository<UnitData> UnitImmutableModels { get; set; }

        [Inject] public UnitService UnitService { get; set; }

        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject] public ContractService ContractService { get; set; }

        [Inject] public Config Config { get; set; }

        [Inject] public IResourceProvider ResourceProvider { get; set; }

        #endregion Injections

        #region Methods

        /// <summary>
        /// Unity calls this every frame while the mediator is active, so the queued list and its
        /// fill amounts are rebuilt per frame, not only on events.
        /// </summary>
        private void Update() {
            SetIncomingTroops();
        }

        public override void OnRegister() {
            View.RemoveButtonClicked += HandleRemoveButtonClicked;
            View.ButtonClicked += HandleSound;

            View.UpdateView += UpdateViewData;
            UnitCountUpdatedSignal.AddListener(HandleArmyEntityCountChangedSignal);
            // Click rates from config go to the view, which passes them on to each trained troop
            // panel.
            View.Initialize(ResourceProvider, Config.General.ClickRates);
        }

        private void UpdateViewData() {
            SetTroopData();
            SetIncomingTroops();
        }

        private void SetTroopData() {
            // The header shows trained housing space against the maximum, for example 12/20.
            View.SetTakenAndMaximumHousingSpace(UnitService.GetBattleUnitTakenHousingSpace(), UnitService.GetMaximumHousingSpace());
            List<QueueItem.ViewData> troopViewDatas = ListPool<QueueItem.ViewData>.Allocate();

            var entityTypes = UnitService.GetBattleUnitTypes();
            foreach (EntityType entityType in entityTypes) {
                // Battle unit types without unit type data have no trained units to show, so they
                // get no panel.
                if (UnitTypeDatas.ExistsByOwner(entityType) == false) {
                    continue;
                }

                var unitType = UnitTypeDatas.GetByOwner(entityType);
                var iconData = EntityInfoSetModel.EntityIcons.TryGet(entityType);
                List<UnitRuntimeData> troopSameTypes = ListPool<UnitRuntimeData>.Allocate();
                // Only the contents of troopSameTypes decide whether a panel is made for this
                // type.
                bool TroopsOfSameLevelAvailable = UnitService.GetUnitsByMutableEntityId(unitType.ID, troopSameTypes);
                if (!troopSameTypes.IsNullOrEmpty()) {
                    QueueItem.ViewData data = SharedPools.Default<QueueItem.ViewData>().Allocate();
                    // There is one panel per unit type, counting its units; three units of one
                    // type give one panel showing 3. The stored level is shown plus one, so 0
                    // shows as 1.
                    data.CountText = troopSameTypes.Count;
                    data.ID = unitType.ID;
                    data.Level = unitType.Level + 1;
                    // Trained troops use the coloured icon and an active panel without progress
                    // fill, which sets them apart from queued ones.
                    data.Icon = AtlasHelper.GetSprite(iconData.Path);
                    data.Active = true;
                    data.FillPanelActive = false;
                    troopViewDatas.Add(data);
                }
                // The per-type list goes back to its pool on every pass, whether or not a panel
                // was made.
                ListPool<UnitRuntimeData>.Free(ref troopSameTypes);
            }
            View.SetTroopPanels(troopViewDatas);

            // The data returns to the shared pool right after the view call, so anything the view
            // keeps must be copied during SetTroopPanels.
            for (int i = 0; i < troopViewDatas.Count; i++) {
                var viewData = troopViewDatas[i];
                SharedPools.Default<QueueItem.ViewData>().Free(viewData);
            }
            ListPool<QueueItem.ViewData>.Free(ref troopViewDatas);
        }

        private void SetIncomingTroops() {
            List<Contract> troopContracts = ListPool<Contract>.Allocate();
            List<QueueItem.ViewData> incomingTroops = ListPool<QueueItem.ViewData>.Allocate();
            ContractService.GetTroopContracts(troopContracts);
            //seek closest contract in the past and update view data. feed the missing amount of panel with empty prefabs.
            troopContracts.Sort(ContractCreatedComparerAscending.Default);
            int troopContractsQueuePosition = 0;
            // availableHousingSpace is drawn down as queued units are counted; units that no
            // longer fit are not shown.
            int startinHousingSpace = UnitService.GetAvailableHousingSpace();
            int availableHousingSpace = startinHousingSpace;
            while (troopContractsQueuePosition < troopContracts.Count) {
                var contract = troopContracts[troopContractsQueuePosition];
                if (contract.State == ContractState.Collected) { // at this point fallen back into current unitdata with amount
                    troopContractsQueuePosition++;
                    continue;
                }
                var data = SharedPools.Default<QueueItem.ViewData>().Allocate();
                int troopTypeDataID = contract.TargetEntity;
                var troopType = UnitTypeDatas.GetByID(troopTypeDataID);
                var iconData = EntityInfoSetModel.EntityIcons.TryGet(troopType.EntityType);
                int fitInAmount = 0;
                // A group starts only if its first unit leaves more than zero space. With 4 free
                // and a 5-space unit the result is -1, and the scan stops; a unit that exactly
                // fills the space, leaving 0, stops it too, so every later contract is left out.
                if (availableHousingSpace - UnitService.GetHousingSpaceByUnitTypeDataID(troopType.ID) <= 0) {
                    break;
                }
                // Consumes the run of adjacent contracts with this target, whatever their state.
                // Units that push the space below zero are stepped past but not counted. Example:
                // with 10 free and two 3-space units, the run counts 2 and leaves 4.
                do {
                    int housingSpaceLeft = availableHousingSpace - UnitService.GetHousingSpaceByUnitTypeDataID(troopType.ID);
                    availableHousingSpace = housingSpaceLeft;
                    troopContractsQueuePosition++;
                    if (housingSpaceLeft >= 0) {
                        fitInAmount++;
                    }
                } while (troopContracts.Count > troopContractsQueuePosition && troopContracts[troopContractsQueuePosition].TargetEntity == contract.TargetEntity);
                // The progress fill and its amount come from the first contract of the run. The
                // grayscale icon and inactive panel mark queued troops.
                data.FillPanelActive = contract.State == ContractState.Running;
                data.CountText = fitInAmount;
                data.ID = troopType.ID;
                data.Level = troopType.Level + 1;
                data.Icon = AtlasHelper.GetSprite(iconData.PathGrayscale);
                data.Active = false;
                float fillAmount = ContractService.TimeLeftSeconds(contract) / contract.Duration;
                data.FillAmount = fillAmount;
                incomingTroops.Add(data);
            }
            // The contract list is released before the view calls, since only the ViewData list is
            // needed from here on.
            ListPool<Contract>.Free(ref troopContracts);
            View.SetIncomingTroops(incomingTroops);
            // The queued panel count lets the view pad the grid with empty slots after the trained
            // and queued panels.
            View.FillWithEmptyPanels(incomingTroops.Count);

            for (int i = 0; i < incomingTroops.Count; i++) {
                var viewData = incomingTroops[i];
                SharedPools.Default<QueueItem.ViewData>().Free(viewData);
            }
            ListPool<QueueItem.ViewData>.Free(ref incomingTroops);
        }

        public override void OnRemove() {
            View.RemoveButtonClicked -= HandleRemoveButtonClicked;
            View.UpdateView -= UpdateViewData;
            View.ButtonClicked -= HandleSound;
            UnitCountUpdatedSignal.RemoveListener(HandleArmyEntityCountChangedSignal);
        }

        /// <summary>
        /// A unit count change refreshes only the trained list, because Update already rebuilds the
        /// queued list each frame.
        /// </summary>
        private void HandleArmyEntityCountChangedSignal() {
            SetTroopData();
        }

        private void HandleRemoveButtonClicked(int entityID) {
            RemoveArmyEntitySignal.Dispatch(entityID);
        }

        private void HandleSound(UISoundType type) {
            PlaySoundTypeSignal.Dispatch(type);
        }

        #endregion Methods
    }
}
