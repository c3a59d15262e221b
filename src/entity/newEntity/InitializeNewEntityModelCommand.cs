/*
 * Loads the new-entities file into the injected shared NewEntityModel, then sets Total to the sum
 * of every entry's Count.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.newEntity
{
    public class InitializeNewEntityModelCommand : Command
    {
        #region Injected

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public NewEntityModelDeserializer NewEntityModelDeserializer { get; set; }

        [Inject]
        public NewEntityModel NewEntityModel { get; set; }

        #endregion

        public override void Execute()
        {
            NewEntityModelDeserializer.Deserialize(ResourceLoaderService.LoadFile(ResourceType.NewEntities),
                NewEntityModel);
            // Total is recomputed here because deserializing replaces the entry dictionary; for
            // example, counts 2 and 3 give a Total of 5.
            var total = 0;
            foreach (var pair in NewEntityModel.NewEntities)
                total += pair.Value.Count;
            NewEntityModel.Total = total;
        }
    }
}
