/*
 * Serializes the injected boost set model's BoostInstances into one string and writes it to the
 * BoostModels resource. Save is public, so it can be called directly as well as through Execute.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.boost
{
    public class SaveEntityBoostSetModelCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public EntityBoostMutableSetModelSerializer EntityBoostMutableSetModelSerializer { get; set; }

        [Inject]
        public EntityBoostSetModel EntityBoostSetModel { get; set; }

        public override void Execute()
        {
            Save();
        }

        public void Save()
        {
            string data = EntityBoostMutableSetModelSerializer.Serialize(EntityBoostSetModel.BoostInstances);
            ResourceSaverService.SaverFileString(ResourceType.BoostModels, data);
        }
    }
}
