/*
 * Task that completes when the current interface state is Home and some task has been collected
 * since this instance was created. Register subscribes to the task-completed and task-collected
 * signals. A non-null collected task sets the completed flag. StateUpdated then calls OnDone if
 * done. Otherwise it may add a popup listener that removes itself on the first popup switch, and
 * then falls back to the base subtask search.
 */
using System.Collections.Generic;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
    /**
     *  This class is used just to make task that do not have subtask  
     */
	public class CompleteMissionTask : Task
	{
		
		/// <summary>
		/// Set by HandleTaskCollected. Setup leaves it alone, so a reload through Load keeps its
		/// value.
		/// </summary>
		private bool completed = false;
		
		public CompleteMissionTask()
		{
		}

		public override void Setup()
		{
		}
	
		public override void Register()
		{
			Context.TaskCompletedSignal.AddListener(HandleTaskCompleted);
			Context.TaskCollectedSignal.AddListener(HandleTaskCollected);
		}

		public override void Unregister()
		{
			Context.TaskCompletedSignal.RemoveListener(HandleTaskCompleted);
			Context.TaskCollectedSignal.RemoveListener(HandleTaskCollected);
		}

		public override bool IsCompleted()
		{
			List<UserInterfaceStateType> states = Context.Missions.State;
			// The last entry of Missions.State is read as the current state. An empty list would
			// throw here.
			UserInterfaceStateType state = states[states.Count - 1];
			return state == UserInterfaceStateType.Home && completed;
		}

		public override void StateUpdated()
		{
			if (IsCompleted())
			{
				OnDone(this);
			}
			else
			{
				List<UserInterfaceStateType> states = Context.Missions.State;
				UserInterfaceStateType state = states[states.Count - 1];
				
				if (Context.Quests.GetCollectibleCount() > 0 && state == UserInterfaceStateType.EntityMenu)
				{
					// Added only while collectible quests exist and the entity menu is showing.
					// The handler removes itself on the next popup switch.
					Context.PopupSwitchedSignal.AddListener(HandlePopupSwitched);
				}

				base.StateUpdated();
			}
		}
		
		private void HandleTaskCompleted(Task task)
		{
			List<UserInterfaceStateType> states = Context.Missions.State;
			UserInterfaceStateType state = states[states.Count - 1];
			if (state == UserInterfaceStateType.EntityMenu)
			{
				// Same one-shot popup listener, added when any task completes while the entity
				// menu is showing.
				Context.PopupSwitchedSignal.AddListener(HandlePopupSwitched);
			}
		}

		private void HandlePopupSwitched(UserInterfaceStateType[] states)
		{
			Context.PopupSwitchedSignal.RemoveListener(HandlePopupSwitched);
		}
		
		private void HandleTaskCollected(Task task)
		{
			// A null task leaves the flag unchanged.
			if (task != null)
			{
				completed = true;
			}
		}
	}
}
