/*
 * Declares the signals for entity view state changes, and the command that applies one view state
 * transition to one entity through the entity set model. The command compares the entity's state
 * before and after the transition. Only if it changed does it dispatch the exited signal with the
 * old state, followed by the entered signal with the new one.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
	public class EntityViewEnteredStateSignal : Signal<int, EntityViewStateType>
	{
	}

	public class EntityViewExitedStateSignal : Signal<int, EntityViewStateType>
	{
	}

	public class ExecuteEntityViewStateTransitionSignal : Signal<int, EntityViewCommandType>
	{
	}

	public class ExecuteEntityViewStateTransitionCommand : Command
	{
		[Inject]
		public EntitySetModel entitySetModel{ get; set; }

		[Inject]
		public EntityService entityService{ get; set; }

		[Inject]
		public int entityID{ get; set; }

		[Inject]
		public EntityViewCommandType entityViewCommandType{ get; set; }

		[Inject]
		public EntityViewEnteredStateSignal entityViewEnteredStateSignal{ get; set; }

		[Inject]
		public EntityViewExitedStateSignal entityViewExitedStateSignal{ get; set; }

		public override void Execute ()
		{
			// IDs with no instance in the model are ignored, so no signals fire for them.
			if (entitySetModel.EntityInstances.ContainsKey (entityID)) {
				EntityViewStateType oldState = entitySetModel.EntityInstances [entityID].StateType;

				entitySetModel.ExecuteEntityViewStateTransition (entityID, entityViewCommandType);

				EntityViewStateType currentState = entitySetModel.EntityInstances [entityID].StateType;

				// When the transition leaves the state unchanged, nothing is dispatched; when it
				// changes, exit always precedes enter.
				if (oldState != currentState) {
					entityViewExitedStateSignal.Dispatch (entityID, oldState);
					entityViewEnteredStateSignal.Dispatch (entityID, currentState);
				}
			}
		}
	}
}
