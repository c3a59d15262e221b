/*
 * Shows a countdown dialog over each building under a construction contract; tapping it selects
 * the building and opens the speed-up token inventory. The mediator builds a fresh ViewData list
 * from every Building contract, joining the entity model, construction config, view size and
 * dialog config. Initialize creates dialogs that are missing. SetViewDatas removes dialogs whose
 * entity has left the list and pushes the latest times to the rest. Update polls Time.time so the
 * countdowns refresh about every StateUpdateDeltaTime seconds without a timer signal. Entering the
 * Building state and the view-initialized signal call Initialize, while the reposition, deselect
 * and menu-refresh signals only move dialogs.
 */
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalnemex.strategy.scene.map;
using jalnemex.core.extensions;
using jalnemex.strategy.vip;

namespace jalnemex.strategy.scene.homesite
{
    public class ConstructionDialogSetMediator : Mediator
    {
        [Inject]
        public ConstructionDialogSetView View { get; set; }
        [Inject]
        public SortingOrderService SortingOrderService { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public StartBuildingViewsSignal EntitySetViewInitializedSignal { get; set; }
        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }
        [Inject]
        public RefreshEntityMenuSignal RefreshEntityMenuSignal { get; set; }
        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }
        [Inject]
        public ContractService ContractService { get; set;}
        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set;}
        [Inject]
        public SelectEntitySignal SelectEntitySignal { get; set;}
        [Inject]
        public ICrudRepository<Contract> Contracts {get;set;}
        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel {get;set;}
        [Inject]
        public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController {get;set;}
        [Inject]
        public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels {get; set;}
        [Inject]
        public MapService MapService {get;set;}
        [Inject]
        public GameConfigs GameConfigs {get;set;}
        [Inject]
        public VipService VipService {get;set;}

        /// <summary>
        /// Starts at zero, so the first Update composes data at once.
        /// </summary>
        protected float TimeNextUpdate;
        /// <summary>
        /// The polling interval in seconds. At 0.1, about ten lists are composed per second.
        /// </summary>
        public float StateUpdateDeltaTime = 0.1f;

        /// <summary>
        /// Runs each frame. For example, at Time.time 5.03 with TimeNextUpdate 5.0, it composes
        /// data and sets the next update to 5.13. SetViewDatas never creates dialogs, so a contract
        /// gets one only through Initialize.
        /// </summary>
        void Update(){
            if (Time.time > TimeNextUpdate){
                TimeNextUpdate = Time.time + StateUpdateDeltaTime;
                View.SetViewDatas( ComposeViewData());
            }
        }

        public override void OnRegister()
        {
            EntitySetViewInitializedSignal.AddListener(HandleEntitySetViewInitializedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            EntityEnteredStateSignal.AddListener(HandleEntityEnteredStateSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            RefreshEntityMenuSignal.AddListener(HandleRefreshEntityMenuSignal);
            View.DialogClicked += OnDialogClicked;
        }
        public override void OnRemove()
        {
            View.DialogClicked -= OnDialogClicked;

            EntitySetViewInitializedSignal.RemoveListener(HandleEntitySetViewInitializedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            EntityEnteredStateSignal.RemoveListener(HandleEntityEnteredStateSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            RefreshEntityMenuSignal.RemoveListener(HandleRefreshEntityMenuSignal);
        }

        /// <summary>
        /// Deselects the current entity only when a different one is tapped, so tapping the
        /// selected building does not deselect and reselect it. The speed-up target is set to
        /// Entity before the inventory opens, so the inventory acts on the tapped building.
        /// </summary>
        private void OnDialogClicked(int entityID)
        {
            int selectedEntityID = EntityService.GetSelectedEntityID();
            if (entityID != selectedEntityID){
                DeselectSelectedEntitySignal.Dispatch();
            }
            SelectEntitySignal.Dispatch(entityID);
            SpeedUpTokenSetModel.Target = SpeedUpTargetType.Entity;
            SpeedUpTokenInvetoryController.ShowView();
        }
        /// <summary>
        /// Services are handed to the view before Initialize creates and positions dialogs.
        /// </summary>
        private void HandleEntitySetViewInitializedSignal()
        {
            View.SetServices(MapService, SortingOrderService);
            View.Initialize(ComposeViewData());
        }
        /// <summary>
        /// Skips IDs with no entity instance. During a drag it uses the signal's position and
        /// passes true.
        /// </summary>
        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            if (EntityService.HasInstance(entityID))
            {
                EntityType entityType = EntitySetModel.EntityInstances[entityID].Type;
                View.RepositionDialog(entityID, EntityService.GetEntityViewSize(entityType), position, true);
            }
        }
        /// <summary>
        /// Moves the dialog back to the stored coordinates with false once the building is no
        /// longer selected.
        /// </summary>
        private void HandleEntityDeselectedSignal(int entityID)
        {
            if (EntityService.HasInstance(entityID))
            {
                EntityType entityType = EntitySetModel.EntityInstances[entityID].Type;
                View.RepositionDialog(entityID, EntityService.GetEntityViewSize(entityType), EntitySetModel.EntityInstances[entityID].Coordinates, false);
            }
        }
        /// <summary>
        /// Does the same as deselection, placing the dialog back at the entity's stored
        /// coordinates.
        /// </summary>
        private void HandleRefreshEntityMenuSignal(int entityID)
        {
            if (EntityService.HasInstance(entityID))
            {
                EntityType entityType = EntitySetModel.EntityInstances[entityID].Type;
                View.RepositionDialog(entityID, EntityService.GetEntityViewSize(entityType), EntitySetModel.EntityInstances[entityID].Coordinates, false);
            }
        }
        
        /// <summary>
        /// Initialize skips IDs that already have a dialog, so repeated calls only add dialogs for
        /// new construction contracts.
        /// </summary>
        private void HandleEntityEnteredStateSignal(int entityID, EntityStateType state)
        {
            if (state == EntityStateType.Building)
            {
                View.Initialize(ComposeViewData());
            }
        }

        /// <summary>
        /// Returns a new list on each call, with no pooling, since the view keeps no reference to
        /// it. Contracts that are not Building contracts are dropped, as are those whose entity
        /// model, construction config or dialog config is missing.
        /// </summary>
        private List<ConstructionDialogSetView.ViewData> ComposeViewData()
        {
            var buildingDialogInfos = new List<ConstructionDialogSetView.ViewData>();
            foreach (Contract contract in Contracts.Items())
            {
                if (contract.Type != ContractType.Building) continue;
                int entityID = contract.EntityId;
                EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
                if (entityModel == null){
                    continue;
                }
                EntityType entityType = entityModel.Type;

                ConstructionConfigEntry config = GameConfigs.Get<ConstructionConfigEntry>(entityType);
                if (config == null)
                {
                    continue;
                }
                DialogType dailogType = config.DialogType;
                EntityViewImmutableModel entityViewModel = EntityViewImmutableModels.GetByOwner(entityType);
                int buildingSize = entityViewModel.Size;

                EntityMutableModel buildingModel = EntitySetModel.EntityInstances.TryGet(entityID);
                Vector2 viewCoordinates = buildingModel.Coordinates;
                DialogConfigEntry dialogConfigInfo = GameConfigs.Get<DialogConfigEntry>(dailogType);
                if (dialogConfigInfo == null)
                {
                    continue;
                }
                string dialogViewPath = dialogConfigInfo.Path;
                // freeSpeedUp uses an inclusive test. With 90 seconds left and a free-finish
                // allowance of 120, it is true, and at exactly 120 it is still true.
                ConstructionDialogSetView.ViewData viewData = new ConstructionDialogSetView.ViewData(){
                    EntityID = entityID,
                    BuildingSize = buildingSize,
                    Coordinates = viewCoordinates,
                    TimeLeft = ContractService.TimeLeftSeconds(contract),
                    TotalTime = ContractService.TotalTimeSeconds(contract),
                    TimeText = TimeViewExtension.DisplayTime(TimeSpan.FromSeconds(ContractService.TimeLeftSeconds(contract)),2,false,false),
                    DialogType = dailogType,
                    DialogViewPath = dialogViewPath,
                    freeSpeedUp = ContractService.TimeLeftSeconds(contract) <= VipService.GetFreeFinishSeconds()
                };

                buildingDialogInfos.Add(viewData);
            }
            
            return buildingDialogInfos;
        }
    }

    /// <summary>
    /// Adds construction handling to EntityDialogSetView. constructionDialogViews and the base
    /// dialogGameObjects are both keyed by entity ID and hold the same entities, and DialogClicked
    /// relays taps.
    /// </summary>
    public class ConstructionDialogSetView : EntityDialogSetView
    {
        public event Action<int> DialogClicked;

        public class ViewData{
            public int EntityID;
            public float TimeLeft;
            public int BuildingSize;
            public DialogType DialogType;
            public string DialogViewPath;
            public Vector2 Coordinates;
            public float TotalTime;
            public bool freeSpeedUp;
            public string TimeText;
        }

        private Dictionary<int, ConstructionDialogView> constructionDialogViews = new Dictionary<int, ConstructionDialogView>();

        private void OnDialogClicked(int entityID)
        {
            if (DialogClicked != null)
            {
                DialogClicked(entityID);
            }
        }
        /// <summary>
        /// Goes through every entry and leaves existing dialogs untouched.
        /// </summary>
        internal void Initialize(List<ViewData> viewData)
        {
            for (int i = 0; i < viewData.Count; ++i)
            {
                InitializeConstructionDialog(viewData[i]);
            }
        }
        /// <summary>
        /// Only an entity without a component gets a dialog. It is created, placed at its stored
        /// coordinates with false, and filled with its first times.
        /// </summary>
        internal void InitializeConstructionDialog(ViewData viewData)
        {
            var constructionDialogView = constructionDialogViews.TryGet(viewData.EntityID);
            if (constructionDialogView == null)
            {
                CreateDialog(viewData.EntityID, viewData.DialogType, viewData.DialogViewPath);
                RepositionDialog(viewData.EntityID, viewData.BuildingSize, viewData.Coordinates, false);
                SetViewData(viewData);
            }
        }

        public void SetViewDatas(List<ViewData> viewDatas)
        {
            // remove entities not findable in
            //  - dialog gameobjects
            //  - constructionDialogViews

            var currentIDs = new HashSet<int>(viewDatas.Select(x => x.EntityID));
            // A HashSet, so an ID found in both dictionaries is removed only once.
            var entityIDsForRemoval = new HashSet<int>();
            foreach(var pair in constructionDialogViews){
                var key = pair.Key;
                if (!currentIDs.Contains(key)){
                    entityIDsForRemoval.Add(key);
                }
            }
            foreach(var pair in dialogGameObjects){
                var key = pair.Key;
                if (!currentIDs.Contains(key)){
                    entityIDsForRemoval.Add(key);
                }
            }
            // Each removed dialog loses its Clicked handler before it is destroyed, so no stale
            // component stays subscribed.
            foreach(var entityID in entityIDsForRemoval){
                constructionDialogViews[entityID].Clicked -= OnDialogClicked;
                constructionDialogViews.Remove(entityID);
                DestroyDialog(entityID);
            }

            // update all
            foreach(var datum in viewDatas){
                // Entries without a dialog are ignored here, so this pass never creates anything.
                SetViewData(datum);
            }
        }

        /// <summary>
        /// Forwards the data only when both the component and the game object exist for the ID.
        /// </summary>
        private void SetViewData(ViewData viewData){
            var view = constructionDialogViews.TryGet(viewData.EntityID);
            var dialogView = dialogGameObjects.TryGet(viewData.EntityID);

            if (view != null && dialogView != null){
                view.SetViewData(viewData);
            }
        }

        /// <summary>
        /// Subscribes and calls Dictionary.Add unconditionally. Add throws ArgumentException for an
        /// existing ID, so this is only called for IDs without a dialog, as
        /// InitializeConstructionDialog checks.
        /// </summary>
        protected override void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
        {
            base.CreateDialog(entityID, dialogType, dialogPrefabPath);
            var dialog = dialogGameObjects[entityID].GetComponent<ConstructionDialogView>();

            dialog.Clicked += OnDialogClicked;
            constructionDialogViews.Add(entityID, dialog);
        }
    }
}
