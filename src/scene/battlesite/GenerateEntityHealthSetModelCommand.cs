/*
 * Rebuilds EntityHealthSetModel from the current entities. After the model is cleared, each entity
 * whose type has a health description gets an EntityHealthMutableModel built from its ID, with the
 * hitpoints for its level. EntityHealthSetModelGeneratedSignal is dispatched after the loop.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.laboratory;
using strange.extensions.command.impl;
using jalnemex.strategy.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.scene.battlesite
{
    public class GenerateEntityHealthSetModelCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        [Inject]
        public EntityHealthSetModelGeneratedSignal EntityHealthSetModelGeneratedSignal { get; set; }

        public override void Execute()
        {
            EntityHealthSetModel.Instances.Clear();
            EntityMutableModel entity;
            EntityHealthMutableModel entityHealth;
            HealthConfigEntry description;
            foreach (var pair in EntitySetModel.EntityInstances)
            {
                entity = pair.Value;
                description = EntityHealthService.GetDescription(entity.Type);

                // Types with no health description get no entry, so they never appear in the
                // health model.
                if (description == null)
                    continue;

                entityHealth = new EntityHealthMutableModel(entity.ID);
                var entityHealthId = entityHealth.ID;


                // Every entry is keyed as GameEntityType.Building with the health model's ID,
                // whatever the entity's type. Hitpoints are set after the add, on the same
                // instance.
                EntityHealthSetModel.Instances.Add(new GameEntity(){Type = GameEntityType.Building, ID = entityHealthId}, entityHealth);

                entityHealth.Hitpoints = description.Health.TryGet(entity.Level);
            }
            EntityHealthSetModelGeneratedSignal.Dispatch();
        }
    }
}
