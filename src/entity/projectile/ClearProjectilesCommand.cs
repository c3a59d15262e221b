/*
 * Empties the mutable projectile repository, which discards every tracked projectile whatever its
 * state.
 */
using jalnemex.core.repositories;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.projectile
{
    public class ClearProjectilesCommand : Command
    {
        [Inject]
        public ICrudRepository<ProjectileMutableModel>  ProjectileMutableModels { get; set; }

        
        public override void Execute()
        {
            ProjectileMutableModels.Clear();
        }
    }
}
