/*
 * Requests a save of the storage set only when the injected entity type is one that
 * StorageSetModel tracks; for any other type the command does nothing.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.entity.storage;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Saves given entity type model state.
    /// </summary>
    public class SaveEntityTypeModelCommand : Command
    {
        #region Injects
        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public SaveStorageSetModelSignal SaveStorageSetModelSignal { get; set; }

        [Inject]
        public EntityType EntityType { get; set; }
        #endregion Injects

        public override void Execute()
        {
            if (StorageSetModel.EntityTypes.Contains(EntityType))
                SaveStorageSetModelSignal.Dispatch();
		}
    }
}
