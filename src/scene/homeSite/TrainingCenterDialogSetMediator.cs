/*
 * Keeps the training center dialogs over the home site in step with the entity model and troop
 * contracts. Signals drive it. Home site start hands the map and sorting services to the view and
 * builds the dialog list. Selection hides one entity's dialog, deselection shows it and rebuilds,
 * repositioning moves it, and each contract state change rebuilds. SetViewData gathers training
 * center entities into pooled lists, fills one pooled BaseDialogViewData per building, passes the
 * list to the view and then returns everything to the pools.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.persistance;
using jalnemex.core.pools;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class TrainingCenterDialogSetMediator : Mediator
    {
        [Inject]
        public TrainingCenterDialogSetView View { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public TrainingCenterModel TrainingCenterModel { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            // Any contract state change, not only a creation, reaches OnContractCreated and
            // triggers a full rebuild of the dialog data.
            ContractStateChangedSignal.AddListener(OnContractCreated);
        }

        void OnContractCreated()
        {
            SetViewData();
        }

        public override void OnRemove()
        {
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            ContractStateChangedSignal.RemoveListener(OnContractCreated);
        }

        private void HandleHomeSiteStartedSignal()
        {
            // The view receives its services before the first SetViewData call, so they are in
            // place when it is first initialized with dialog data.
            View.SetServices(MapService, SortingOrderService);
            SetViewData();
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            View.SetDialogState(entityID, false);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            // The dialog is switched back on first, then SetViewData rebuilds the data, whose
            // IsDialogVisible flag is false while any troop contract is running.
            View.SetDialogState(entityID, true);
            SetViewData();
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            // The move is skipped when the stored model is null; the entity's view size goes along
            // with the position so the view can place the dialog for that building size.
            var entityModel = EntitySetModel.EntityInstances[entityID];

            if (entityModel != null)
            {
                var type = entityModel.Type;

                int entitySize = EntityService.GetEntityViewSize(type);

                View.RepositionDialog(entityID, entitySize, position, isPlaceable);
            }
        }

        public void SetViewData()
        {
            // Both lists come from pools and go back at the end of this method, so the view must
            // not keep the list passed to Initialize.
            var buildings = ListPool<EntityMutableModel>.Allocate();
            var views = ListPool<BaseDialogViewData>.Allocate();

            buildings.AddRange(EntitySetModel.EntityInstances.Values.Where(x => x.Type == EntityType.TrainingCenter));

            for (int i = 0; i < buildings.Count; i++)
            {
                var trainingCenter = buildings[i];

                bool isActiveTraining = false;

                // The troop contract list is fetched for every building and holds all troop
                // contracts, so one running contract anywhere sets isActiveTraining for each
                // training center.
                var trainingContracts = ListPool<Contract>.Allocate();
                ContractService.GetTroopContracts(trainingContracts);

                for (int j = 0; j < trainingContracts.Count; j++)
                {
                    var contract = trainingContracts[j];

                    isActiveTraining |= contract.State == ContractState.Running;
                }

                ListPool<Contract>.Free(ref trainingContracts);


                // Null entries get no dialog.
                if (trainingCenter == null)
                    continue;

                DialogType dialogType;
                // When the type has no entry, TryGetValue leaves dialogType at the default
                // DialogType value; buildings mapped to None get no dialog.
                TrainingCenterModel.EntityTypeToTrainDialogType.TryGetValue(trainingCenter.Type, out dialogType);

                if (dialogType == DialogType.None)
                    continue;

                // Each view data object comes from a shared pool and is freed right after
                // View.Initialize returns, so the view must copy what it needs during that call.
                var viewData = SharedPools.Default<BaseDialogViewData>().Allocate();
                viewData.EntityId = trainingCenter.ID;
                viewData.DialogType = dialogType;
                viewData.EntitySize = EntityService.GetEntityViewSize(trainingCenter.Type);
                viewData.DialogPrefabPath = GameConfigs.Get<DialogConfigEntry>(dialogType, null).Path;
                // The dialog is hidden while training runs: one Running contract gives
                // isActiveTraining true and so IsDialogVisible false.
                viewData.IsDialogVisible = !isActiveTraining;

                // Coordinates are set only when the ID is still in the instance map; otherwise the
                // field is left as it comes from the pool.
                if (EntitySetModel.EntityInstances.ContainsKey(trainingCenter.ID))
                {
                    viewData.EntityViewCoordinates = EntitySetModel.EntityInstances[trainingCenter.ID].Coordinates;
                }

                views.Add(viewData);
            }

            View.Initialize(views);

            for (int i = 0; i < views.Count; i++)
            {
                var view = views[i];
                SharedPools.Default<BaseDialogViewData>().Free(ref view);
            }

            ListPool<BaseDialogViewData>.Free(ref views);
            ListPool<EntityMutableModel>.Free(ref buildings);
        }
    }
}
