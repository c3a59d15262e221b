/*
 * Runs one state transition for an entity. It reads the entity's state, lets EntitySetModel apply
 * the injected command, and reads the state again. It dispatches the exited and entered signals
 * only when the two states differ, so a command with no effect from the current state raises
 * nothing.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.entity.controller;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Causes entity state transition between two given states and invokes entity state exited and entered signals.
    /// </summary>
    public class ExecuteEntityStateTransitionCommand : Command
    {
        #region Injects
        [Inject]
        public EntitySetModel entitySetModel { get; set; }

        [Inject]
        public int entityID { get; set; }

        [Inject]
        public EntityCommandType entityCommandType { get; set; }

        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }

        [Inject]
        public EntityExitedStateSignal EntityExitedStateSignal { get; set; }
        #endregion Injects

        public override void Execute()
        {
            // Indexes EntityInstances directly, so entityID must already be present; the
            // before-state is captured here because the next call replaces it.
            var stateBefore = entitySetModel.EntityInstances[entityID].EntityState;
            entitySetModel.ExecuteEntityStateTransition(entityID, entityCommandType);
            var stateAfter = entitySetModel.EntityInstances[entityID].EntityState;

            if (stateBefore != stateAfter)
            {
                // Exit goes out before enter, so listeners see the old state left before the new
                // one is entered.
                EntityExitedStateSignal.Dispatch(entityID, stateBefore);
                EntityEnteredStateSignal.Dispatch(entityID, stateAfter);
            }
        }
    }
}
