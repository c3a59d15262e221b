/*
 * Deletes an obstacle entity and reports it. It does nothing if the entity or its obstacle model
 * is missing. Otherwise it removes the obstacle, dispatches ObstacleRemovedSignal with the ID and
 * type, and dispatches AllRemovingObstaclesRemovedSignal once no other obstacle is still being
 * removed.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class RemoveObstacleCommand : Command 
	{
		#region Injections

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }

        [Inject]
        public AllRemovingObstaclesRemovedSignal AllRemovingObstaclesRemovedSignal { get; set; }

        [Inject]
        public ObstacleRemovedSignal ObstacleRemovedSignal { get; set; }


        [Inject]
        public int EntityID { get; set; }

        #endregion

        public override void Execute()
        {
            EntityMutableModel obj = this.EntitySetModel.GetEntityModelByID(this.EntityID);

            if (obj != null)
            {
                var entityType = obj.Type; //can't remove after removeObstacle..

                var descriptions = this.ObstacleSetModel.GetObstacleDescription(entityType);
                
                if (this.ObstacleSetModel.GetObstacleModelByID(this.EntityID) != null)
                {
                    this.ObstacleSetModel.RemoveObstacle(this.EntityID);

                    ObstacleRemovedSignal.Dispatch(this.EntityID, entityType);

                    // The check runs after this removal, so removing the last obstacle that is
                    // being removed triggers the all-removed signal.
                    var isAnyObstacleBeingRemove = this.ObstacleSetModel.IsAnyObstacleBeingRemoved();
                    if (!isAnyObstacleBeingRemove)
                    {
                        this.AllRemovingObstaclesRemovedSignal.Dispatch();
                    }
                }
            }

        }

    }
}
