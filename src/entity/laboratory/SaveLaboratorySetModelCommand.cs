/*
 * Saves every laboratory model by serializing LaboratoryInstances into one string and writing it
 * to the ArmyLaboratoryModels resource. Save is public, so the write can run without going through
 * Execute.
 */
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.http;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class SaveLaboratorySetModelCommand : Command
    {
        #region Injections

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public LaboratoryMutableSetModelSerializer LaboratoryMutableSetModelSerializer { get; set; }

        [Inject]
        public LaboratorySetModel LaboratorySetModel { get; set; }

        #endregion Injections

        public override void Execute()
        {
            Save();
        }

        public void Save()
        {
            string dataString = LaboratoryMutableSetModelSerializer.Serialize(this.LaboratorySetModel.LaboratoryInstances);
            ResourceSaverService.SaverFileString(ResourceType.ArmyLaboratoryModels, dataString);
        }
    }
}
