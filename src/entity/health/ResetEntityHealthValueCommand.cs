/*
 * Restores a building's hitpoints to the full value for its current level. It reads the entity's
 * type and level and takes that level's hitpoints from the type's health description. It passes
 * them through ResearchService.GetIncreasedHitpoints and writes the result into the entity's
 * health record. When no record exists, it creates one and registers it under a Building
 * GameEntity key.
 */
using UnityEngine;
using jalnemex.core.extensions;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.laboratory;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.health {
    public class ResetEntityHealthValueCommand : Command {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public EntityHealthSetModel EntityHealthSetModel { get; set; }
        [Inject] public int EntityID { get; set; }

        public override void Execute() {
            var entityModel = EntitySetModel.GetEntityModelByID(EntityID);
            var entityHealthImmutableModel = EntityHealthSetModel.Descriptions.TryGet(entityModel.Type);
            var entity = new GameEntity() {Type = GameEntityType.Building, ID = EntityID};
            var entityHealthMutableModel = EntityHealthSetModel.GetInstance(entity);
            // When the lookup yields no health description for the type, nothing is changed or
            // created.
            if (entityHealthImmutableModel != null) {
                if (entityHealthMutableModel != null) {
                    entityHealthMutableModel.Hitpoints =
                        ResearchService.GetIncreasedHitpoints(
                            entityHealthImmutableModel.GetHitpoints(entityModel.Level), entityModel.Type);
                } else {
                    // The new record takes the entity model's ID, which also forms the dictionary
                    // key below.
                    entityHealthMutableModel = new EntityHealthMutableModel(entityModel.ID);
                    entityHealthMutableModel.Hitpoints =
                        ResearchService.GetIncreasedHitpoints(
                            entityHealthImmutableModel.GetHitpoints(entityModel.Level), entityModel.Type);
                    var guid = entityHealthMutableModel.ID;
                    EntityHealthSetModel.Instances.Add(new GameEntity() {Type = GameEntityType.Building, ID = guid},
                        entityHealthMutableModel);
                }
            }
        }
    }
}
