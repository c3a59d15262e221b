/*
 * Walks the player through collecting finished tasks on the missions screen, hinting indexed
 * collect buttons one after another and then the close button. If nothing is collectible at start,
 * only the close hint is shown and no signals are subscribed. Selecting an exploration with a
 * non-empty id finishes the step, and CanComplete holds only while collectible tasks remain.
 */
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace jalnemex.strategy.missions
{
public class HintMissionCollectSubtask : Subtask
	{
		#region Constants
		private const string buttonId = "Collectable_";
		private const string closeButtonId = "CloseMissions";
		#endregion

		#region Fields
		private int _collectIndex;
		#endregion

		#region Public functions
		public override void OnSetup()
		{
			_stateUI = UserInterfaceStateType.Missions;
			_collectIndex = 0;
		}
		
		public override void OnStart()
		{
			if (Context.Quests.HaveCollectibleTasks())
			{
				// Hint ids are built by appending the index, so the first one is "Collectable_0".
				Context.HintService.Show(buttonId + _collectIndex);

				Context.TaskCollectedSignal.AddListener(HandleTaskCollected);
				Context.QuestsSelectedUpdated.AddListener(HandleQuestsSelected);
			}
			else
			{
				Context.HintService.Show(closeButtonId);
			}
		}
		
		public override void OnEnd()
		{
			Context.TaskCollectedSignal.RemoveListener(HandleTaskCollected);
			Context.QuestsSelectedUpdated.RemoveListener(HandleQuestsSelected);

			// Hides the current indexed hint, which may still be shown when the step ends.
			Context.HintService.Hide(buttonId + _collectIndex);
			Context.HintService.Hide(closeButtonId);
		}

		private void HandleQuestsSelected()
		{
			if (Context.Quests.SelectedExplorationId != string.Empty)
				OnDone();
		}
		
		public override bool CanComplete()
		{
			if (ValidUI())
			{
				return Context.Quests.HaveCollectibleTasks();
			}
			
			return false;
		}
		#endregion

		#region Private functions
		private void HandleTaskCollected(Task task)
		{
			Context.HintService.Hide(buttonId + _collectIndex);

			// If any collectibles remain after a collection, the hint advances to the next id,
			// e.g. from Collectable_0 to Collectable_1. Otherwise the close button is hinted.
			if (Context.Quests.GetCollectibleCount() > 0)
			{
				_collectIndex++;
				Context.HintService.Show(buttonId + _collectIndex);
			}
			else
			{
				Context.HintService.Show(closeButtonId);
			}
		}
		#endregion
	}
}
