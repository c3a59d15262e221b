/*
 * Finishes on the first task-completed signal, whatever the task. CanComplete is true only while
 * the quests hold no collectible tasks.
 */
namespace jalnemex.strategy.missions
{
	public class WaitMissionDoneSubtask: Subtask
	{
		public WaitMissionDoneSubtask()
		{
		}

		public override void OnSetup()
		{
		}

		public override void OnStart()
		{
			Context.TaskCompletedSignal.AddListener(HandleTaskCompleted);
		}

		public override void OnEnd()
		{
			Context.TaskCompletedSignal.RemoveListener(HandleTaskCompleted);
		}

		public override bool CanComplete()
		{
			return !Context.Quests.HaveCollectibleTasks();
		}

		void HandleTaskCompleted(Task task)
		{
			OnDone();
		}
	}
}
