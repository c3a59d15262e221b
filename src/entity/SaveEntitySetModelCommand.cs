using jalnemex.strategy.strings;
using jalnemex.strategy.services;
using strange.extensions.command.impl;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Command for saving entity set model.
    /// </summary>
    public class SaveEntitySetModelCommand : Command
    {
        #region Injects
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public EntityMutableSetModelSerializer EntityMutableSetModelSerializer { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        #endregion Injects

        public override void Execute()
        {
            Save();
        }

        /// <summary>
        /// Writes the whole entity set as one string, replacing the previous saved EntityModels
        /// resource.
        /// </summary>
        public void Save()
        {
            var entitySetString = EntityMutableSetModelSerializer.Serialize(EntitySetModel.EntityInstances);
            ResourceSaverService.SaverFileString(ResourceType.EntityModels, entitySetString);
        }
    }
}
