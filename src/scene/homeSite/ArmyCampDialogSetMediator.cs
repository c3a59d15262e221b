/*
 * Connects the army camp pop-up view to the game's signals. When the home site starts, the view
 * gets the map and sorting services and its first data. Selecting a camp hides its pop-up,
 * deselecting shows it again and rebuilds, repositioning moves it, and every unit-count update
 * rebuilds. Each rebuild compares the remaining housing space with zero and makes one pooled
 * record per camp whose dialog type is not None. It passes the list to View.Initialize and returns
 * every record and list to the pools right afterwards, so the view must copy whatever it keeps.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.persistance;
using jalnemex.core.pools;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.armyCamp;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Keeps one "army camp full" pop-up per army camp building and shows it while the troops
    /// fill all the housing space, as a troop purchase reckons it.
    /// </summary>
    public class ArmyCampDialogSetMediator : Mediator
    {
        [Inject]
        public ArmyCampDialogSetView View { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public ArmyCampSetModel ArmyCampSetModel { get; set; }

        [Inject]
        public TrainingCenterModel TrainingCenterModel { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// Every listener added here is removed in OnRemove. Any new listener needs its removal
        /// there too, or the shared signals keep calling this mediator's handlers after it is gone.
        /// </summary>
        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            // A unit count change can turn the army full or not full, so it rebuilds every camp's
            // data through SetViewData.
            UnitCountUpdatedSignal.AddListener(SetViewData);
        }

        public override void OnRemove()
        {
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            UnitCountUpdatedSignal.RemoveListener(SetViewData);
        }

        private void HandleHomeSiteStartedSignal()
        {
            // The view receives its services before the first data it has to place.
            View.SetServices(MapService, SortingOrderService);
            SetViewData();
        }

        /// <summary>
        /// While the camp is selected its pop-up is switched off; deselecting rebuilds the data.
        /// </summary>
        private void HandleEntitySelectedSignal(int entityID)
        {
            View.SetDialogState(entityID, false);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            // Turns this camp's pop-up back on. SetViewData then sets every camp's visibility
            // again from the current housing space, so a camp that is not full is hidden once
            // more.
            View.SetDialogState(entityID, true);
            SetViewData();
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            // An id with no model gives null, and the reposition is ignored.
            var entityModel = EntitySetModel.GetEntityModelByID(entityID);
            if (entityModel != null)
            {
                // The size comes from the entity type, so every camp of one type gets its dialog
                // placed with the same view size.
                View.RepositionDialog(entityID, EntityService.GetEntityViewSize(entityModel.Type), position, isPlaceable);
            }
        }

        /// <summary>
        /// Rebuilds the pop-ups of every army camp that has a full dialog type.
        /// </summary>
        public void SetViewData()
        {
            // Maximum housing space scaled by the training center's multiplier, minus the space
            // that battle units take. For example, 200 * 1 - 200 = 0 counts as full, and so does
            // any negative result.
            var remainingHousingSpace = UnitService.GetMaximumHousingSpace() * TrainingCenterModel.HousingSpaceMultiplier - UnitService.GetBattleUnitTakenHousingSpace();
            var isArmyFull = remainingHousingSpace <= 0;

            // Both lists come from pools and are freed at the end of this method, whatever the
            // number of camps.
            var camps = ListPool<EntityMutableModel>.Allocate();
            var views = ListPool<BaseDialogViewData>.Allocate();
            // Only entities whose type has an entry in EntityTypeToFullDialogType become
            // candidates. The entry may still be DialogType.None, and those camps are skipped
            // below.
            camps.AddRange(EntitySetModel.EntityInstances.Values.Where(x => ArmyCampSetModel.EntityTypeToFullDialogType.ContainsKey(x.Type)));

            for (int i = 0; i < camps.Count; i++)
            {
                var camp = camps[i];
                // The indexer cannot miss here, because the filter above kept only types that have
                // a key.
                var dialogType = ArmyCampSetModel.EntityTypeToFullDialogType[camp.Type];
                if (dialogType == DialogType.None)
                    continue;

                // Each record is drawn from the shared pool and given back after Initialize, so
                // every field is set again on each rebuild.
                var viewData = SharedPools.Default<BaseDialogViewData>().Allocate();
                viewData.EntityId = camp.ID;
                viewData.DialogType = dialogType;
                viewData.EntitySize = EntityService.GetEntityViewSize(camp.Type);
                // The prefab path comes from the dialog config found by this dialog type.
                viewData.DialogPrefabPath = GameConfigs.Get<DialogConfigEntry>(dialogType, null).Path;
                // Every pop-up gets the same visibility: all are shown while the army is full, and
                // all are hidden otherwise.
                viewData.IsDialogVisible = isArmyFull;
                viewData.EntityViewCoordinates = camp.Coordinates;
                views.Add(viewData);
            }

            // With no matching camps, the view still receives an empty list.
            View.Initialize(views);

            // The records go back to the pool one by one before the lists themselves, and only
            // after View.Initialize has returned.
            for (int i = 0; i < views.Count; i++)
            {
                var view = views[i];
                SharedPools.Default<BaseDialogViewData>().Free(ref view);
            }

            ListPool<BaseDialogViewData>.Free(ref views);
            ListPool<EntityMutableModel>.Free(ref camps);
        }
    }
}
