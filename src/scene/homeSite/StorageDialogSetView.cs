/*
 * Manages storage-full dialogs per entity. At start, Initialize walks every storage model. It
 * creates a dialog for each idle entity that has a storage-full dialog type and whose only storage
 * is Full. Later, UpdateStorageDialogView shows a dialog, creating it or reusing one of the same
 * type, or hides it and detaches it from the entity. Both paths act only when an entity has
 * exactly one storage model; zero or several are left alone.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.scene.site;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class StorageDialogSetView : EntityDialogSetView
    {
        /// <summary>
        /// Start-up path only: unlike UpdateStorageDialogView, it always creates a new dialog and
        /// never calls GetDialog or SetActive.
        /// </summary>
        private void InitializeStorageDialog(int entityID, int entitySize, DialogType dialogType, Vector2 entityViewCoordinates, List<StorageMutableModel> storageMutableModels, string dialogPrefabPath)
        {
            //if we only have 1 storage in this table for a given top-level building instance AND it's state is Full, we initialize a dialog
            if (storageMutableModels.Count == 1)
            {
                var storageModel = storageMutableModels[0];

                if (storageModel.StateType == StorageStateType.Full)
                {
                    CreateDialog(entityID, dialogType, dialogPrefabPath);
                    RepositionDialog(entityID, entitySize, entityViewCoordinates);
                }
            }
        }

        internal void Initialize(Dictionary<DialogType, DialogConfigEntry> dialogViewDescriptions, Dictionary<int, EntityMutableModel> entityInstances, Dictionary<EntityType, EntityViewImmutableModel> entityViewDescriptions, StorageSetModel storageSetModel, Func<EntityType, DialogType> getStorageFullDialog)
        {
            foreach (var storageModel in storageSetModel.Instances)
            {
                var entityID = storageModel.ID;
                // Storage IDs are used as entity IDs; a storage with no matching entity makes the
                // indexer throw.
                var entity = entityInstances[entityID];

                // Only Idle entities are handled; entities in any other state get no dialog at
                // start.
                switch (entity.EntityState)
                {
                    case EntityStateType.Idle:
                        {
                            var type = entity.Type;
                            var dialogType = getStorageFullDialog(type);

                            // None marks entity types that have no storage-full dialog.
                            if (dialogType != DialogType.None)
                            {
                                // Both dictionary indexers throw if the type or dialog type has no
                                // entry.
                                InitializeStorageDialog(entityID, entityViewDescriptions[type].Size, dialogType, entity.Coordinates, storageSetModel.GetStorageModelsByID(entityID), dialogViewDescriptions[dialogType].Path);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Example: the single storage is Full and no dialog is recorded, so GetDialog supplies one
        /// or a new one is created, then it is positioned and activated. If it is not Full and a
        /// dialog is recorded, the dialog is deactivated and removed from the map.
        /// </summary>
        internal void UpdateStorageDialogView(int entityID, int entitySize, DialogType dialogType, Vector2 entityViewCoordinates, List<StorageMutableModel> storageMutableModels, string dialogPrefabPath)
        {
            if (storageMutableModels.Count == 1)
            {
                var storageModel = storageMutableModels[0];

                var shouldShow = storageModel.StateType == StorageStateType.Full;

                if (shouldShow)
                {
                    GameObject dialog = null;

                    // An entity that already has a dialog keeps it and is only repositioned and
                    // activated.
                    if (!dialogGameObjects.ContainsKey(entityID))
                    {
                        dialog = GetDialog(dialogType);

                        //create this storage's dialog
                        if (dialog == null)
                        {
                            CreateDialog(entityID, dialogType, dialogPrefabPath);
                        }
                        //you can use an existing dialog for this entity
                        else
                        {
                            dialogGameObjects[entityID] = dialog;
                        }
                    }

                    RepositionDialog(entityID, entitySize, entityViewCoordinates);
                    dialogGameObjects[entityID].SetActive(shouldShow);
                }
                else if (dialogGameObjects.ContainsKey(entityID))
                {
                    dialogGameObjects[entityID].SetActive(shouldShow);
                    dialogGameObjects.Remove(entityID);
                }
            }
        }
    }
}
