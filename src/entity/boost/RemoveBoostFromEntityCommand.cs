/*
 * Removes an entity's boost record and returns the entity to idle if it is in any other state.
 */
using jalnemex.strategy.entity.controller;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class RemoveBoostFromEntityCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }
        [Inject] public int EntityID { get; set; }

        public override void Execute()
        {
            // -1 is the no-selection value, so it and any lower ID are ignored.
            if (EntityID <= -1)
            {
                return;
            }
            EntityMutableModel entity = EntitySetModel.GetEntityModelByID(EntityID);
            BoostService.RemoveEntityBoost(EntityID);
            // Any non-idle state is sent back to idle, not only boosting.
            if(entity.EntityState != EntityStateType.Idle)
                ExecuteEntityStateTransitionSignal.Dispatch(entity.ID, EntityCommandType.ToIdle);
        }
    }

    public class RemoveBoostFromEntitySignal : Signal<int> { }
}
