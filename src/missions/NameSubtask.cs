/*
 * Opens the player-name window and finishes once a profile save leaves a name other than the
 * literal "Player". NameSetCount is reset to 0 before the save listener is added. OnEnd hides the
 * window and unsubscribes.
 */
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
	public class NameSubtask : Subtask
	{
		#region Public functions
		public override void OnSetup()
		{
			
		}

		public override void OnStart()
		{
			Context.PlayerProfileModel.NameSetCount = 0;
			Context.SavePlayerProfileModelSignal.AddListener(HandlePlayerProfileSave);
			Context.UIController.Show(UserInterfaceStateType.PlayerName);
		}

		public override void OnEnd()
		{
			Context.UIController.Hide(UserInterfaceStateType.PlayerName);
			Context.SavePlayerProfileModelSignal.RemoveListener(HandlePlayerProfileSave);
		}
		
		public override bool CanComplete()
		{ 
			return ValidUI();
		}
		#endregion

		#region Private functions
		private void HandlePlayerProfileSave()
		{
			if (Context.PlayerProfileModel.Name != "Player")
			{
				OnDone();
			}
		}
		#endregion
	}
}
