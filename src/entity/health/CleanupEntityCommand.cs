/*
 * Tears down an entity's runtime links during cleanup. Units are passed by ID to the unload
 * signal, buildings lose their runtime behavior component, and other entity types are left
 * untouched.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.core;

namespace jalnemex.strategy.entity.health
{
    public class CleanupEntityCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public GameEntity GameEntity { get; set; }
        [Inject]
        public UnitUnloadSignal UnitUnloadSignal { get; set; }
        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        public override void Execute()
        {
            if(GameEntity.Type == GameEntityType.Unit)
            {
                UnitUnloadSignal.Dispatch(GameEntity.ID);
            } else if(GameEntity.Type == GameEntityType.Building)
            {
                // The behavior is found through its owning entity and then removed from the same
                // repository.
                var rtb = RuntimeBehaviors.GetByOwner(GameEntity);
                RuntimeBehaviors.Remove(rtb);
            }      
        }
    }
}
