/*
 * Connects storage-full dialogs to game signals. On home-site start it hands over the services and
 * builds lookups by entity type and dialog type, which let the view create dialogs for storages
 * that are already full. Selecting an entity hides its dialog. Deselecting shows it and moves it
 * back to the stored coordinates. Repositioning follows the signal's position. A storage state
 * change makes the view create, reuse or hide that entity's dialog.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using System.Linq;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class StorageDialogSetMediator : Mediator
    {
        [Inject]
        public StorageDialogSetView View { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public StorageEnteredStateSignal StorageEnteredStateSignal { get; set; }

        [Inject]
        public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        [Inject]
        public IComponentRepository<DialogConfigEntry, DialogType> DialogConfigEntrys { get; set; }

        [Inject]
        public StorageService StorageService { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            StorageEnteredStateSignal.AddListener(HandleStorageEnteredStateSignal);
        }

        public override void OnRemove()
        {
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            StorageEnteredStateSignal.RemoveListener(HandleStorageEnteredStateSignal);
        }

        private void HandleHomeSiteStartedSignal()
        {
            View.SetServices(MapService, SortingOrderService);

            // ToDictionary throws ArgumentException on a duplicate key, so each entity type and
            // each dialog type must appear only once in its repository.
            var entityViewDescriptions = EntityViewImmutableModels.Items().ToDictionary((x) => x.Type, (x) => x);
            var dialogViewDescriptions = DialogConfigEntrys.Items().ToDictionary((x) => x.DialogType, (x) => x);

            // The service method is passed as a Func, so the view can map an entity type to its
            // dialog type without holding the service.
            View.Initialize(dialogViewDescriptions, EntitySetModel.EntityInstances, entityViewDescriptions, StorageSetModel, StorageService.GetStorageFullDialog);
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            View.SetDialogState(entityID, false);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            View.SetDialogState(entityID, true);

            var type = EntitySetModel.EntityInstances[entityID].Type;
            // The position comes from EntitySetModel.GetEntityViewCoordinates, not from a signal.
            View.RepositionDialog(entityID, EntityService.GetEntityViewSize(type), EntitySetModel.GetEntityViewCoordinates(entityID), false);
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            var type = EntitySetModel.EntityInstances[entityID].Type;
            // Always passes true for the last argument, whatever isPlaceable says.
            View.RepositionDialog(entityID, EntityService.GetEntityViewSize(type), position, true);
        }

        /// <summary>
        /// The signal's state is not used; the view reads the state again from the storage models.
        /// </summary>
        private void HandleStorageEnteredStateSignal(int entityID, StorageStateType storageStateType)
        {
            var type = EntitySetModel.EntityInstances[entityID].Type;
            // A type with no storage-full dialog (None) is skipped, as the view's Initialize does.
            var dialogType = StorageService.GetStorageFullDialog(type);
            if (dialogType == DialogType.None)
            {
                return;
            }
            // The prefab path comes from GameConfigs here, while the start-up path reads it from
            // the DialogConfigEntrys repository.
            View.UpdateStorageDialogView(entityID, EntityService.GetEntityViewSize(type), dialogType, EntitySetModel.EntityInstances[entityID].Coordinates, StorageSetModel.GetStorageModelsByID(entityID), GameConfigs.Get<DialogConfigEntry>(dialogType).Path);
        }
    }
}
