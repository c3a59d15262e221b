/*
 * Sets up a unit's starting health. It follows the runtime record's MutableEntityID to the
 * per-type UnitTypeData, reads the HealthConfigEntry for that entity type, and picks the hitpoints
 * for the type's level. ResearchService may then raise that value for the type. The result is
 * stored as a new EntityHealthMutableModel under GameEntity.Unit(EntityID) in
 * EntityHealthSetModel.Instances.
 */
namespace jalnemex.strategy.army.controller
{
    using jalnemex.core.collections;
    using jalnemex.core.persistance;
    using jalnemex.core.repositories;
    using strategy.entity.health;
    using strategy.entity.laboratory;
    using strange.extensions.command.impl;
    using strategy.core;

    public class UnitInitializeHealthCommand : Command
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public override void Execute()
        {
            var unitRuntimeData = UnitRuntimeDatas.GetByID(EntityID);
            var commonID = unitRuntimeData.MutableEntityID;
            // Level and entity type come from the shared per-type record, not from the unit's own
            // data.
            var unitTypeData = UnitTypeDatas.GetByID(commonID);

            var healthConfig = GameConfigs.Get<HealthConfigEntry>(unitTypeData.EntityType);

            var entityHealthMutableModel = new EntityHealthMutableModel(EntityID);

            // Base hitpoints are looked up by the type's current level in the config's Health
            // table.
            var hitpoints = healthConfig.Health.TryGet(unitTypeData.Level);
            // Research bonuses for the entity type are applied to the level's base value before it
            // is stored.
            var increasedHitpoints = ResearchService.GetIncreasedHitpoints(hitpoints, unitTypeData.EntityType);
            entityHealthMutableModel.Hitpoints = increasedHitpoints;

            EntityHealthSetModel.Instances.Add(GameEntity.Unit(EntityID), entityHealthMutableModel);
        }
    }
}
