/*
 * Steers the player on the missions screen toward the exploration whose id equals ButtonId_Daily.
 * Each change of the quest selection hides all three hints and then shows either the Daily hint or
 * the Start hint. Starting any exploration finishes the step. ButtonId_StartTask is hidden here
 * but never shown.
 */
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace jalnemex.strategy.missions
{
	public class HintDailySubtask : Subtask
	{
		#region Constants
		public const string ButtonId_Daily = "Special";
		public const string ButtonId_Start = "Start_0";
		public const string ButtonId_StartTask = "StartTask";
		#endregion

		#region Public functions
		public override void OnSetup()
		{
			_stateUI = UserInterfaceStateType.Missions;
		}
		
		public override void OnStart()
		{
			UpdateHint();

			Context.QuestsSelectedUpdated.AddListener(HandleQuestsSelected);
			Context.StartExplorationSignal.AddListener(HandleExplorationStarted);
		}
		
		public override void OnEnd()
		{
			Context.QuestsSelectedUpdated.RemoveListener(HandleQuestsSelected);
			Context.StartExplorationSignal.RemoveListener(HandleExplorationStarted);

			Context.HintService.Hide(ButtonId_Daily);
			Context.HintService.Hide(ButtonId_Start);
			Context.HintService.Hide(ButtonId_StartTask);
		}
		
		public override bool CanComplete()
		{ 
			return ValidUI();
		}
		#endregion

		#region Private functions
		private void HandleExplorationStarted(Task task)
		{
			OnDone();
		}

		private void HandleQuestsSelected()
		{
			UpdateHint();
		}
		
		/// <summary>
		/// Hiding first leaves a single hint visible. For example, once SelectedExplorationId
		/// becomes "Special", Daily is hidden and Start is shown.
		/// </summary>
		private void UpdateHint()
		{
			Context.HintService.Hide(ButtonId_Daily);
			Context.HintService.Hide(ButtonId_Start);
			Context.HintService.Hide(ButtonId_StartTask);
		
			if (Context.Quests.SelectedExplorationId != ButtonId_Daily)
			{
				Context.HintService.Show(ButtonId_Daily);
			}
			else
			{
				Context.HintService.Show(ButtonId_Start);
			}
		}
		#endregion
	}
}
