/*
 * Applies one command to an obstacle's state machine and reports the change. It reads the state
 * before and after ObstacleSetModel runs the transition, and dispatches exited then entered only
 * when the two states differ. A command that leaves the state unchanged produces no signals.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class ExecuteObstacleStateTransitionCommand : Command
    {
        #region Injections

        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public ObstacleCommandType ObstacleCommandType { get; set; }

        [Inject]
        public ObstacleEnteredStateSignal ObstacleEnteredStateSignal { get; set; }

        [Inject]
        public ObstacleExitedStateSignal ObstacleExitedStateSignal { get; set; }

        #endregion


        public override void Execute()
        {
            // The old state must be read before the transition, because the transition overwrites
            // it on the shared model.
            ObstacleStateType entityState = this.ObstacleSetModel.GetObstacleModelByID(this.EntityID).StateType;

            this.ObstacleSetModel.ExecuteObstacleStateTransition(this.EntityID, this.ObstacleCommandType);

            ObstacleStateType newEntityState = this.ObstacleSetModel.GetObstacleModelByID(this.EntityID).StateType;

            if (entityState != newEntityState)
            {
                //Anims entered/exited
                this.ObstacleExitedStateSignal.Dispatch(EntityID, entityState);
                this.ObstacleEnteredStateSignal.Dispatch(EntityID, newEntityState);
            }

        }

    }

}
