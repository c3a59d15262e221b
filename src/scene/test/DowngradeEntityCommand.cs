/*
 * Lowers the level of the entity found by the injected ID by one, but not below zero. It then
 * dispatches an idle state transition and EntityUpgradedSignal for that entity. The ID comes from
 * the DowngradeEntitySignal payload.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using UnityEngine;

namespace jalnemex.strategy.scene.test
{
   public class DowngradeEntityCommand : strange.extensions.command.impl.Command
   {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityUpgradedSignal EntityUpgradedSignal { get; set; }
        [Inject] public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }

        [Inject] public int EntityID { get; set; }

        public override void Execute()
        {
            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(EntityID);
            // An unknown ID does nothing.
            if (entityModel != null)
            {
                // A level of 3 becomes 2, and a level of 0 stays 0.
                entityModel.Level = Mathf.Max(entityModel.Level - 1, 0);
                ExecuteEntityStateTransitionSignal.Dispatch(entityModel.ID, EntityCommandType.ToIdle);
                EntityUpgradedSignal.Dispatch(entityModel.ID);
            }
        }
    }
}
