/*
 * Hints the missions button. When collectible tasks run out or the UI leaves the step's state,
 * CanComplete fails and the base class invokes OnCheckNext on the next tutorial state change.
 */
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace jalnemex.strategy.missions
{
	public class HintMissionsSubtask : Subtask
	{
		#region Constants
		private const string buttonId = "Missions";
		#endregion

		#region Public functions
		public override void OnSetup()
		{
		}
		
		public override void OnStart()
		{
			Context.HintService.Show(buttonId);
		}
		
		public override void OnEnd()
		{
			Context.HintService.Hide(buttonId);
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
	}
}
