/*
 * Creates a full-health model for every entity in EntitySetModel whose type has a health config,
 * with research bonuses applied. Each model is stored under a Building key in
 * EntityHealthSetModel.Instances.
 */
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.health
{
    public class InitializeEntityHealthSetModelCommand : Command
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }
        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        public override void Execute()
        {
            GenerateEntityHealthMutableModels();
        }

        // generate buildings
        private void GenerateEntityHealthMutableModels()
        {
            // The dictionary is created here with GameEntityEqualityComparer, so every later key
            // lookup goes through that comparer.
            if (EntityHealthSetModel.Instances == null)
            {
                EntityHealthSetModel.Instances = new System.Collections.Generic.Dictionary<GameEntity, EntityHealthMutableModel>(new GameEntityEqualityComparer());
            }

            foreach (var entityMutableModel in EntitySetModel.EntityInstances)
            {
                var entity = entityMutableModel.Value;
                var description = EntityHealthService.GetDescription(entity.Type);
                // Types with no health config get no model, so EntityHealthService reads them as 0
                // hitpoints and not alive.
                if (description != null)
                {
                    var mutableModel = new EntityHealthMutableModel(entity.ID);
                    mutableModel.Hitpoints = ResearchService.GetIncreasedHitpoints(description.Health.TryGet(entity.Level), entity.Type);

                    // Dictionary.Add throws if the key already exists, so running this again
                    // without clearing Instances fails on the first building already present.
                    EntityHealthSetModel.Instances.Add(GameEntity.Building(mutableModel.ID), mutableModel);
                }
            }
        }
    }

}
