/*
 * Mediator that keeps research-progress dialogs over army laboratories current. On home-site start
 * it gives the view the map and sorting services and rebuilds the view data. It rebuilds again on
 * every second-passed signal and on any entity state change. Reposition and deselect signals only
 * move an existing dialog. UpdateViewData builds one pooled ViewData per laboratory from the
 * dialog config, the view model size and the first contract, hands the list to the view, then
 * releases it.
 */
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using System;
using jalnemex.core.persistance;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class ResearchDialogSetMediator : Mediator
    {
        [Inject]
        public ResearchDialogSetView View { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        [Inject]
        public SecondPassedSignal LaboratorySecondPassedSignal { get; set; }

        [Inject]
        public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public BuildingService BuildingService { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// Each listener added here is removed by the matching line in OnRemove.
        /// </summary>
        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityEnteredStateSignal.AddListener(HandleEntityEnteredStateSignal);
            LaboratorySecondPassedSignal.AddListener(HandleArmyLaboratorySecondPassedSignal);

        }

        public override void OnRemove()
        {
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityEnteredStateSignal.RemoveListener(HandleEntityEnteredStateSignal);
            LaboratorySecondPassedSignal.RemoveListener(HandleArmyLaboratorySecondPassedSignal);
        }

        private void HandleHomeSiteStartedSignal()
        {
            // The services are handed over before the first UpdateViewData, which is when the view
            // first creates and places dialogs.
            View.SetServices(MapService, SortingOrderService);
            UpdateViewData();
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            // EntityInstances is indexed directly, so an unknown ID throws KeyNotFoundException.
            var type = EntitySetModel.EntityInstances[entityID].Type;
            // The last argument is always true here, whatever isPlaceable says; the deselect path
            // passes false.
            View.RepositionDialog(entityID, EntityService.GetEntityViewSize(type), position, true);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            var model = EntitySetModel.EntityInstances[entityID];
            var type = model.Type;
            var entitySize = EntityService.GetEntityViewSize(type);

            // Uses the stored model coordinates rather than a position from a signal.
            View.RepositionDialog(entityID, entitySize, model.Coordinates, false);
        }

        private void HandleArmyLaboratorySecondPassedSignal()
        {
            UpdateViewData();
        }

        private void HandleEntityEnteredStateSignal(int entityID, EntityStateType state)
        {
            // The entity and state are ignored: any state change rebuilds the data for every
            // laboratory.
            UpdateViewData();
        }

        public void UpdateViewData()
        {
            var laboratoryType = EntityType.ArmyLaboratory;
            var armyLabEntities = BuildingService.GetMutableModels(laboratoryType);
            // Pooled list, handed to the view and freed at the end of this method.
            var viewData = ListPool<ResearchDialogSetView.ViewData>.Allocate();

            foreach (var armyLabEntity in armyLabEntities)
            {
                // A fresh pooled list for each laboratory, returned at the end of the iteration.
                var contracts = ListPool<Contract>.Allocate();
                var viewDatum = SharedPools.Default<ResearchDialogSetView.ViewData>().Allocate();

                viewDatum.EntityId = armyLabEntity.ID;
                // The same config is looked up for every laboratory; if it is missing, the
                // laboratory gets no view data.
                var dialogConfig = GameConfigs.Get<DialogConfigEntry>(DialogType.ArmyTroopResearching);

                if (dialogConfig == null)
                {
                    continue;
                }

                // Without a view model for the laboratory type there is no size, so the laboratory
                // is skipped.
                var armyLaboratoryViewImmutableModel = EntityViewImmutableModels.GetByOwner(armyLabEntity.Type);

                if (armyLaboratoryViewImmutableModel == null)
                {
                    continue;
                }

                viewDatum.DialogType = DialogType.ArmyTroopResearching;
                viewDatum.DialogPrefabPath = dialogConfig.Path;
                viewDatum.EntitySize = armyLaboratoryViewImmutableModel.Size;
                viewDatum.EntityViewCoordinates = armyLabEntity.Coordinates;

                // Short-circuit evaluation means contracts[0] is read only after the fetch
                // succeeded and the list holds at least one item. Only the first contract counts.
                var hasContractForEntity = ContractService.GetContractsForEntity(armyLabEntity.ID, contracts) &&
                                                          contracts.Count > 0 &&
                                                          contracts[0].Type == ContractType.Research;

                if (hasContractForEntity)
                {
                    var contract = contracts[0];

                    var timeLeft = ContractService.TimeSpanLeft(contract);
                    // Asks DisplayTime for only the first two time units.
                    viewDatum.TimeLeftText = TimeViewExtension.DisplayTime(timeLeft, showOnlyTheFirstUnits: 2);
                    // Fraction already elapsed: with Duration 600 and 150 seconds left, Fill = 1 -
                    // 150/600 = 0.75. The cast to float keeps the division fractional.
                    viewDatum.Fill = 1.0f - (float)timeLeft.TotalSeconds / contract.Duration;

                    viewDatum.IsDialogVisible = true;
                }
                else
                {
                    // Laboratories with no research contract still get an entry, so the view can
                    // hide their dialog.
                    viewDatum.IsDialogVisible = false;
                }

                viewData.Add(viewDatum);

                ListPool<Contract>.Free(ref contracts);
            }

            // The view reads the list right away; after this call it returns to the pool.
            View.SetViewDatas(viewData);
            ListPool<ResearchDialogSetView.ViewData>.FreeRecursive(ref viewData);
        }
    }
}
