/*
 * Applies a collector state-machine command to one entity and reports any change. The state is
 * read before and after the transition. Only when the two differ does it send the exited signal
 * for the old state and then the entered signal for the new one.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
    public class ExecuteCollectorStateTransitionCommand : Command
    {
		[Inject]
		public CollectorSetModel collectorSetModel { get; set; }

		[Inject]
		public int entityID { get; set; }

		[Inject]
		public CollectorCommandType collectorCommandType { get; set; }

		[Inject]
		public CollectorEnteredStateSignal entityViewEnteredStateSignal { get; set; }
		[Inject]
		public CollectorExitedStateSignal entityViewExitedStateSignal { get; set; }

		public override void Execute()
		{
			// Throws KeyNotFoundException if the entity has no collector instance.
			CollectorStateType beforeState = collectorSetModel.Instances[entityID].StateType;
			collectorSetModel.ExecuteCollectorStateTransition(entityID, collectorCommandType);
			CollectorStateType afterState = collectorSetModel.Instances[entityID].StateType;

			if(beforeState != afterState)
			{
				entityViewExitedStateSignal.Dispatch(entityID, beforeState);
				entityViewEnteredStateSignal.Dispatch(entityID, afterState);
			}
		}
    }
}
