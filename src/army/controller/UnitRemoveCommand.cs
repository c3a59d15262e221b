/*
 * Deletes the UnitRuntimeData with the injected ID from the runtime repository. Views, behaviors
 * and health entries are not touched here.
 */
namespace jalnemex.strategy.army.controller
{
    using jalnemex.core.repositories;
    using strange.extensions.command.impl;

    public class UnitRemoveCommand : Command
    {
        [Inject]
        public int EntityId { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        public override void Execute()
        {
            UnitMutableModels.Remove(EntityId);
        }
    }
}
