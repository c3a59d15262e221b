/*
 * Attaches the per-role component models to an entity, given its ID and type. Each of the four set
 * models lists the entity types it covers. For every list that contains the type, a matching model
 * keyed by the same entity ID is created and added, so one entity can get several components.
 */
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.entity
{
    public class AddEntityComponentsCommand : Command
    {
        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }

        [Inject]
        public LaboratorySetModel LaboratorySetModel { get; set; }

        [Inject]
        public int entityID {get;set;}

        [Inject]
        public EntityType entityType {get;set;}

        public override void Execute()
        {
            Debug.Log("AddEntityTypeCommand");

            // The currency a collector produces comes from a per-type lookup in the collector set.
            if (CollectorSetModel.EntityTypes.Contains(entityType))
            {
                CollectorMutableModel collectorModel = new CollectorMutableModel(entityID, CollectorSetModel.EntityTypeToCurrencyType[entityType]);
                CollectorSetModel.Add(collectorModel);
            }

            if (StorageSetModel.EntityTypes.Contains(entityType))
            {
                // One storage type can hold several currencies, so one storage model is added per
                // currency, all with the same entity ID.
                var currencyTypes = StorageSetModel.EntityTypeToCurrencyType[entityType];
                foreach (var type in currencyTypes)
                {
                    StorageMutableModel storageModel = new StorageMutableModel(entityID, type);
                    StorageSetModel.Add(storageModel);
                }
            }

            if (LaboratorySetModel.EntityTypes.Contains(entityType))
            {
                LaboratoryMutableModel laboratoryModel = new LaboratoryMutableModel(entityID);
                this.LaboratorySetModel.Add(laboratoryModel);
            }

            // Obstacles go through their own AddObstacle method rather than Add.
            if (ObstacleSetModel.EntityTypes.Contains(entityType))
            {
                ObstacleMutableModel obstacleModel = new ObstacleMutableModel(entityID);
                ObstacleSetModel.AddObstacle(obstacleModel);
            }
        }
    }
}
