/*
 * Writes the current storage instances as the default storage models. The serializer turns
 * StorageSetModel.Instances into a string, and the saver service stores it under
 * ResourceType.StorageModelsDefault. Execute just calls Save synchronously.
 */
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class SaveDefaultStorageModelsCommand : Command {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public StorageMutableSetModelSerializer StorageMutableSetModelSerializer { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        public override void Execute() {
            Save();
        }

        private void Save() {
            string data = StorageMutableSetModelSerializer.Serialize (StorageSetModel.Instances);
            ResourceSaverService.SaverFileString (strings.ResourceType.StorageModelsDefault, data);
        }
    }
}
