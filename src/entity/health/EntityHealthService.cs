/*
 * Answers health questions about game entities. It combines the hitpoint models in
 * EntityHealthSetModel with per-level health configs and research bonuses. Current hitpoints come
 * from models keyed by GameEntity. Maximum hitpoints are derived from entity type and level, found
 * through EntitySetModel for buildings or through unit runtime and type data for units. Missing
 * models or configs mostly yield zero, and ChangeHitpoints is the only method here that writes.
 */
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.entity.health
{
    public class EntityHealthService
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
        [Inject]
        public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }
        [Inject]
        public GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// Goes through the set model's ContainsKey lookup, and an entity with no health model
        /// reads as 0 hitpoints.
        /// </summary>
        public float GetHitpoints(GameEntity gameEntity)
        {
            var entityHealthMutableModel = EntityHealthSetModel.GetInstance(gameEntity);
            return entityHealthMutableModel != null ? entityHealthMutableModel.Hitpoints : 0;
        }

        /// <summary>
        /// Builds a Building key from the bare ID, so a unit with the same ID is never matched
        /// here.
        /// </summary>
        public float GetBuildingHitpoints(int entityID)
        {
            var hmm = EntityHealthSetModel.Instances.TryGet(new GameEntity { Type = GameEntityType.Building, ID = entityID });
            return hmm == null ? 0 : hmm.Hitpoints;
        }

        public float GetUnitHitpoints(int entityID)
        {
            var hmm = EntityHealthSetModel.Instances.TryGet(new GameEntity { Type = GameEntityType.Unit, ID = entityID });
            return hmm == null ? 0 : hmm.Hitpoints;
        }

        /// <summary>
        /// Looks the ID up in EntitySetModel, the same source the Building case below uses.
        /// </summary>
        public int GetMaxHitpoints(int entityID)
        {
            var entityMutableModel = EntitySetModel.GetEntityModelByID(entityID);
            return entityMutableModel != null ? GetMaxHitpoints(entityMutableModel.Type, entityMutableModel.Level) : 0;
        }

        public int GetMaxHitpoints(GameEntity gameEntity)
        {
            switch (gameEntity.Type)
            {
                case GameEntityType.Unit:
                    // Units take two steps: the runtime record gives the ID of its type data,
                    // which holds the type and level.
                    var unitRuntimeData = UnitRuntimeDatas.GetByID(gameEntity.ID);
                    var unitTypeData = UnitTypeDatas.GetByID(unitRuntimeData.MutableEntityID);
                    return GetMaxHitpoints(unitTypeData.EntityType, unitTypeData.Level);
                case GameEntityType.Building:
                    var entityMutableModel = EntitySetModel.GetEntityModelByID(gameEntity.ID);
                    return entityMutableModel != null ? GetMaxHitpoints(entityMutableModel.Type, entityMutableModel.Level) : 0;
            }

            return 0;
        }

        public int GetMaxHitpoints(EntityType entityType, int entityLevel)
        {
            var description = GameConfigs.Get<HealthConfigEntry, EntityType>(entityType);
            // The config's base health for the level goes through the research bonus and is
            // truncated, so a boosted 112.8 becomes 112.
            return description != null ? (int)ResearchService.GetIncreasedHitpoints(description.Health.TryGet(entityLevel), entityType) : 0;
        }

        public float GetNormalizedRemainingHitpoints(int entityID)
        {
            var remaining = GetHitpoints(GameEntity.Building(entityID));
            var max = GetMaxHitpoints(entityID);

            // Current hitpoints are read as a building. A zero max avoids division by zero, and 50
            // of 200 gives 0.25.
            return max == 0 ? 0 : remaining / (float)(max);
        }

        public bool IsAlive(EntityHealthMutableModel mutableModel)
        {
            // A missing model counts as not alive.
            return mutableModel != null && mutableModel.Hitpoints > 0;
        }

        public bool IsAlive(GameEntity gameEntity)
        {
            return IsAlive(GetInstance(gameEntity));
        }

        public EntityHealthMutableModel GetInstance(GameEntity gameEntity)
        {
            return EntityHealthSetModel.Instances.TryGet(gameEntity);
        }

        public HealthConfigEntry GetDescription(EntityType entityType)
        {
            return GameConfigs.Get<HealthConfigEntry, EntityType>(entityType);
        }

        public void ChangeHitpoints(GameEntity entity, float diff)
        {
            var mutableModel = GetInstance(entity);
            if (mutableModel != null)
            {
                // Goes through the clamping setter, so hitpoints stop at zero, and with no model
                // the change is dropped.
                mutableModel.Hitpoints += diff;
            }
        }
    }
}
