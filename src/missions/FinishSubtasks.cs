/*
 * Keeps the missions tab highlighted while the task's subtasks are worked through, and completes
 * only when OnSubtasksDone arrives. Finished reports done and then clears the highlight and
 * signals the change.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
    public class FinishSubtasks : Task
    {
        public FinishSubtasks()
        {
        }

        public override void Setup()
        {
            Context.Quests.NeedState.HighlightMissions = true;
            Context.HighlightMissionsTabSignal.Dispatch();
        }

        public override void Register()
        {
        }

        public override void Unregister()
        {
        }

        public override bool IsCompleted()
        {
			// Completion never comes from polling; only OnSubtasksDone ends this task.
			return false;
        }

        public override void OnSubtasksDone()
        {
            Finished();
        }    

		public override void Finished()
		{
            OnDone(this);

            Context.Quests.NeedState.HighlightMissions = false;
            Context.HighlightMissionsTabSignal.Dispatch();
        }
    }
}
