/*
 * Applies one hit to an entity and announces it. The health-changed signal follows any hit on a
 * living entity. The walkable-node refresh, then the destroying and destroyed signals, follow only
 * a hit that empties its hitpoints.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.pathfinding;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.health
{
    public class DamageEntityCommand : Command
    {

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }
        [Inject]
        public GameEntity Entity { get; set; }
        [Inject]
        public float Damage { get; set; }
        [Inject]
        public EntityHealthChangedSignal EntityHealthChangedSignal { get; set; }
        [Inject]
        public EntityDestroyedSignal EntityDestroyedSignal { get; set; }
        [Inject]
        public EntityDestroyingSignal EntityDestroyingSignal { get; set; }
        [Inject]
        public UpdateWalkableNodesSignal UpdateWalkableNodesSignal { get; set; }

        public override void Execute()
        {
            // only damage alive entities.
            if (!EntityHealthService.IsAlive(Entity)) 
                return;

            EntityHealthService.ChangeHitpoints(Entity, -Damage);
            EntityHealthChangedSignal.Dispatch(Entity);

            // Dead entities return early above, so these fire only on the hit that crosses to
            // zero. For example, 30 hitpoints and 50 damage clamp to 0 and fire them once.
            if(!EntityHealthService.IsAlive(Entity)) {
                UpdateWalkableNodesSignal.Dispatch();
                EntityDestroyingSignal.Dispatch(Entity);
                EntityDestroyedSignal.Dispatch(Entity);
            }

        }
    }
}
