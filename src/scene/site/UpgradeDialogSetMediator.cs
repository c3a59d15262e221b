/*
 * Keeps a countdown dialog over each building that has an upgrade contract, and routes clicks on
 * those dialogs to selection and the speed-up token inventory. When building views start, the view
 * gets its services and one dialog per upgrade contract, and a later Upgrading state adds any
 * missing dialogs. Update then rebuilds the full data list every StateUpdateDeltaTime seconds. The
 * view drops dialogs whose contracts are gone and refreshes the rest. Repositioning moves a dialog
 * with the dragged building, and deselection puts it back at the stored coordinates.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.persistance;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.site
{
    public class UpgradeDialogSetMediator : Mediator
    {
        [Inject]
        public UpgradeDialogSetView View { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }

        [Inject]
        public StartBuildingViewsSignal EntitySetViewInitializedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        [Inject]
        public ICrudRepository<Contract> Contracts { get; set; }

        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }

        [Inject]
        public SelectEntitySignal SelectEntitySignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

        [Inject]
        public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }

        [Inject]
        public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        /// <summary>
        /// Seconds between refreshes of all upgrade dialogs; TimeNextUpdate holds the Time.time
        /// after which the next refresh may run.
        /// </summary>
        public float StateUpdateDeltaTime = 0.1f;
        protected float TimeNextUpdate;

        /// <summary>
        /// Unity calls Update every frame, but only frames past TimeNextUpdate rebuild: at 5.03
        /// with TimeNextUpdate at 5.0 a refresh runs, and the next one waits until after 5.13.
        /// </summary>
        void Update()
        {
            if (Time.time > TimeNextUpdate)
            {
                TimeNextUpdate = Time.time + StateUpdateDeltaTime;
                View.SetViewDatas(ComposeViewData());
            }
        }

        public override void OnRegister()
        {
            EntitySetViewInitializedSignal.AddListener(HandleEntitySetViewInitializedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            EntityEnteredStateSignal.AddListener(HandleEntityEnteredStateSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            View.DialogClicked += OnDialogClicked;
        }

        public override void OnRemove()
        {
            View.DialogClicked -= OnDialogClicked;
            EntitySetViewInitializedSignal.RemoveListener(HandleEntitySetViewInitializedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            EntityEnteredStateSignal.RemoveListener(HandleEntityEnteredStateSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
        }

        /// <summary>
        /// A click on a dialog other than the selected entity's first deselects the current
        /// selection. It then selects the clicked entity and opens the speed-up token inventory
        /// aimed at entities.
        /// </summary>
        private void OnDialogClicked(int entityID)
        {
            int selectedEntityID = EntityService.GetSelectedEntityID();
            if (entityID != selectedEntityID)
            {
                DeselectSelectedEntitySignal.Dispatch();
            }
            SelectEntitySignal.Dispatch(entityID);
            SpeedUpTokenSetModel.Target = SpeedUpTargetType.Entity;
            SpeedUpTokenInvetoryController.ShowView();
        }

        private void HandleEntitySetViewInitializedSignal()
        {
            // Services are handed over before Initialize so the view already has them when it
            // creates and places dialogs.
            View.SetServices(MapService, SortingOrderService);
            View.Initialize(ComposeViewData());
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            var type = EntitySetModel.EntityInstances[entityID].Type;
            // The signal's isPlaceable is not used; the dialog is always moved with true while the
            // building is repositioned.
            View.RepositionDialog(entityID, EntityService.GetEntityViewSize(type), position, true);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            var type = EntitySetModel.EntityInstances[entityID].Type;
            // On deselection the dialog goes back to the model's stored coordinates with
            // isPlaceable false.
            View.RepositionDialog(entityID, EntityService.GetEntityViewSize(type), EntitySetModel.EntityInstances[entityID].Coordinates, false);
        }

        private void HandleEntityEnteredStateSignal(int entityID, EntityStateType state)
        {
            // Initialize only creates dialogs for entities without one, so running it on each
            // upgrade start leaves existing dialogs as they are.
            if (state == EntityStateType.Upgrading)
                View.Initialize(ComposeViewData());
        }

        private List<UpgradeDialogSetView.ViewData> ComposeViewData()
        {
            // A new list is built on every call, and Update calls this once per refresh interval.
            var result = new List<UpgradeDialogSetView.ViewData>();

            // Every stored contract is scanned; only upgrade contracts whose entity still exists
            // produce data.
            foreach (var contract in Contracts.Items())
            {
                if (contract.Type != ContractType.Upgrade)
                    continue;

                var entityId = contract.EntityId;
                var entityModel = EntitySetModel.GetEntityModelByID(entityId);

                if (entityModel == null)
                    continue;

                var entityType = entityModel.Type;
                var config = EntityUpgradeService.GetUpgradeConfigEntry(entityType);
                // Without an upgrade config the dialog type is 0, and a dialog is made only if
                // GameConfigs returns an entry for that type.
                var dialogType = config == null ? 0 : config.DialogType;

                var viewImmutableModel = EntityViewImmutableModels.GetByOwner(entityType);
                var buildingSize = viewImmutableModel.Size;

                var entityMutableModel = EntitySetModel.EntityInstances.TryGet(entityId);
                var coordinates = entityMutableModel.Coordinates;

                var configEntry = GameConfigs.Get<DialogConfigEntry>(dialogType, null);

                if (configEntry != null)
                {
                    var viewPath = configEntry.Path;
                    var data = new UpgradeDialogSetView.ViewData();
                    data.EntityID = entityId;
                    data.BuildingSize = buildingSize;
                    data.Coordinates = coordinates;

                    data.TimeLeft = ContractService.TimeLeftSeconds(contract);
                    data.TotalTime = ContractService.TotalTimeSeconds(contract);
                    // The remaining seconds are turned into a TimeSpan for display; for example,
                    // 3725 seconds is 1 h 2 min 5 s.
                    data.TimeText = this.TimeViewExtension.DisplayTime(System.TimeSpan.FromSeconds(data.TimeLeft), 2);

                    data.DialogType = dialogType;
                    data.DialogViewPath = viewPath;
                    // A free speed-up applies once the time left is at most the VIP free-finish
                    // allowance; for example, 240 s left with 300 s allowed gives true.
                    data.freeSpeedUp = ContractService.TimeLeftSeconds(contract) <= VipService.GetFreeFinishSeconds();

                    result.Add(data);
                }
            }
            return result;
        }
    }
}
