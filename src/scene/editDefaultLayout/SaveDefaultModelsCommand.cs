/*
 * Commands that write the current state of a set model out as its default resource. Each saving
 * command serializes one model's instance collection to a JSON string with the matching
 * serializer. It then passes that string to ResourceSaverService under the resource type reserved
 * for that model's defaults. The laboratory, collector and obstacle commands work this way, each
 * as an independent command with its own injected model and serializer.
 */
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.armyCamp;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    /// <summary>
    /// Army camp and training center models are injected here, but Execute writes nothing with
    /// them.
    /// </summary>
    public class SaveDefaultModelsCommand : Command
    {
        [Inject] public ArmyCampSetModel ArmyCampSetModel { get; set; }
        [Inject] public TrainingCenterModel TrainingCenterModel { get; set; }

        public override void Execute()
        {
        }
    }

    /// <summary>
    /// Saves laboratory instances under the army laboratory defaults resource type.
    /// </summary>
    public class SaveDefaultArmyLaboratoryModelsCommand : Command
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public LaboratoryMutableSetModelSerializer LaboratoryMutableSetModelSerializer { get; set; }
        [Inject] public LaboratorySetModel LaboratorySetModel { get; set; }

        public override void Execute()
        {
            // LaboratorySetModel exposes its instances as LaboratoryInstances, unlike the
            // Instances property of the collector and obstacle sets.
            var jsonString = LaboratoryMutableSetModelSerializer.Serialize(LaboratorySetModel.LaboratoryInstances);
            ResourceSaverService.SaverFileString(ResourceType.ArmyLaboratoryModelsDefault, jsonString);
        }
    }

    /// <summary>
    /// Saves collector instances as the collector defaults resource.
    /// </summary>
    public class SaveDefaultCollectorModelsCommand : Command
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject]
        public CollectorMutableSetModelSerializer CollectorMutableSetModelSerializer { get; set; }

        [Inject] public CollectorSetModel CollectorSetModel { get; set; }

        public override void Execute()
        {
            Save();
        }

        private void Save()
        {
            var jsonString = CollectorMutableSetModelSerializer.Serialize(CollectorSetModel.Instances);
            ResourceSaverService.SaverFileString(ResourceType.CollectorModelsDefault, jsonString);
        }
    }

    /// <summary>
    /// Saves obstacle instances as the obstacle defaults resource.
    /// </summary>
    public class SaveDefaultObstacleModelsCommand : Command
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public ObstacleMutableSetModelSerializer ObstacleMutableSetModelSerializer { get; set; }
        [Inject] public ObstacleSetModel ObstacleSetModel { get; set; }

        public override void Execute()
        {
            Save();

        }

        private void Save()
        {
            var jsonString = ObstacleMutableSetModelSerializer.Serialize(ObstacleSetModel.Instances);
            ResourceSaverService.SaverFileString(ResourceType.ObstacleModelsDefault, jsonString);
        }
    }
}
