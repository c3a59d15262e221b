/*
 * Removes the RuntimeBehavior whose owner is a unit-type GameEntity with the injected ID.
 */
namespace jalnemex.strategy.army.controller
{
    using jalnemex.core.repositories;
    using ai;
    using strange.extensions.command.impl;
    using strategy.core;

    public class UnitDestroyBehaviorCommand : Command
    {
        [Inject]
        public int ID { get; set; }

        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        public override void Execute()
        {
            var runtime = RuntimeBehaviors.GetByOwner(new GameEntity {ID = ID, Type = GameEntityType.Unit});
            RuntimeBehaviors.Remove(runtime);
        }
    }
}
