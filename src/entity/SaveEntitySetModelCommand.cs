using System.Collections.Generic;
using System.IO;
using Assets.Scripts.serialization.universal;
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
        public EntitySetModel EntitySetModel { get; set; }
        #endregion Injects

        public override void Execute()
        {
            Save();
        }

        /// <summary>
        /// Writes the whole entity set as FakeData reads it back, replacing the previous saved
        /// EntityModels resource.
        /// </summary>
        public void Save()
        {
            var writer = new StringWriter();
            new CsvCollectionSerializer<EntityMutableModel> { Serializer = new EntityMutableModelSerializerNew() }.Serialize(new List<EntityMutableModel>(EntitySetModel.EntityInstances.Values), writer);
            ResourceSaverService.SaverFileString(ResourceType.EntityModels, writer.ToString());
        }
    }
}
