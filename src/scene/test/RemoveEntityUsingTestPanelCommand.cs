/*
 * Removes an entity only when its ID is not among the default entity models. The injected ID and
 * type come from the RemoveEntityUsingTestPanelSignal payload. The command loads the default
 * models into a fresh dictionary keyed by model ID. It then deselects, removes and announces the
 * entity, or logs an error.
 */
using jalnemex.core.persistance;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.test
{
    public class RemoveEntityUsingTestPanelCommand : strange.extensions.command.impl.Command
    {
        [Inject] public EntityRemovedUsingTestPanelSignal EntityRemovedUsingTestPanelSignal { get; set; }
        [Inject] public RemoveEntitySignal RemoveEntitySignal { get; set; }
        [Inject] public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject] public int entityID { get; set; }
        [Inject] public EntityType entityType { get; set; }

        public override void Execute()
        {
            //check if this is a default model
            Dictionary<int, EntityMutableModel> set = new Dictionary<int, EntityMutableModel>();

            // The pipeline keys models by their ID and reads them through the CSV serializer into
            // set. set is new on each run, so the check covers only the default models loaded
            // here.
            DictionarySaveLoadPipeline<int, EntityMutableModel> _entityModelSaveLoadPipeline =
            new DictionarySaveLoadPipeline<int, EntityMutableModel>((x) => x.ID)
            {
                CollectionSerializer = new Assets.Scripts.serialization.universal.CsvCollectionSerializer<EntityMutableModel>()
                {
                    Serializer = new EntityMutableModelSerializerNew()
                },
                Repository = set,
                DataPath = UnityPath.Empty(),
                BackupPath = UnityPath.Resources("data/entity/EntityModelsDefault"),
                IsDataFile = false
            };
            _entityModelSaveLoadPipeline.Load();

            // The selection is cleared before the entity is removed. The removal is then announced
            // with the entity's type.
            if (!set.ContainsKey(entityID))
            {
                DeselectSelectedEntitySignal.Dispatch();
                RemoveEntitySignal.Dispatch(entityID);
                EntityRemovedUsingTestPanelSignal.Dispatch(entityType);
            }
            else
            {
                // A default model's ID causes an error log, and nothing is removed.
                Debug.LogError("DEFAULT MODEL CANT BE REMOVED");
            }
        }
    }
}
