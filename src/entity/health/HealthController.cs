/*
 * Resets one building's health model to full hitpoints for its current level, including research
 * bonuses. If the building has no model yet, one is created and registered. Entity types without a
 * health config are left alone.
 */
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.persistance;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.entity.health 
{
    public class HealthController {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }
        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public void ResetEntityHealthValue(int entityID)
        {
            var entityMutableModel = EntitySetModel.GetEntityModelByID(entityID);
            var config = GameConfigs.Get<HealthConfigEntry>(entityMutableModel.Type);
            var gameEntity = GameEntity.Building(entityID);

            // The key is a Building key, so only building health models are touched.
            var mutableModel = EntityHealthSetModel.GetInstance(gameEntity);

            if (config != null)
            {
                if (mutableModel != null)
                {
                    // Overwrites any damage taken, for example returning a building at 40 of 150
                    // to 150.
                    mutableModel.Hitpoints = ResearchService.GetIncreasedHitpoints(config.Health.TryGet(entityMutableModel.Level), entityMutableModel.Type);

                }
                else
                {
                    mutableModel = new EntityHealthMutableModel(entityMutableModel.ID);
                    mutableModel.Hitpoints = ResearchService.GetIncreasedHitpoints(config.Health.TryGet(entityMutableModel.Level), entityMutableModel.Type);

                    gameEntity = GameEntity.Building(mutableModel.ID);
                    // Reached only when no model exists for this key, so Add cannot meet a
                    // duplicate here.
                    EntityHealthSetModel.Instances.Add(gameEntity, mutableModel);
                }
            }
        }
    }
}
