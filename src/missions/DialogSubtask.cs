/*
 * Finishes the step as soon as its objective starts, so only the base-class dialog sequence plays
 * before completion.
 */
using jalnemex.strategy.scene.userInterface;
using LitJson;

namespace jalnemex.strategy.missions
{
	public class DialogSubtask : Subtask
	{
		#region Public functions
		public override void OnSetup()
		{

		}
		
		public override void OnStart()
		{
			OnDone();
		}
		
		public override void OnEnd()
		{
			
		}
		
		public override bool CanComplete()
		{
            return ValidUI();
		}
		#endregion
	}
}
