/*
 * Decides whether to force the create-account screen on a player who has no email. The first
 * display needs the tutorial off, enough total gameplay time and ForceCreateTime past its
 * threshold; it records the display in ApplicationModel and saves it. After that, the screen can
 * reappear when CreateAccountSeen is false and ForceCreateTime has climbed past its threshold
 * again, and each repeat resets that timer.
 */
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.config;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class CheckAccountCommand : Command
	{
		[Inject] public Config               Config               { get; set; }
		[Inject] public LoadingModel         LoadingModel         { get; set; }
		[Inject] public UIControllerNew      UIController         { get; set; }
		[Inject] public Tutorial             Tutorial             { get; set; }
		[Inject] public PlayerProfileModel   PlayerProfileModel   { get; set; }
		[Inject] public ApplicationModel ApplicationModel {get;set;}
		[Inject] public SaveApplicationModelSignal SaveApplicationModelSignal {get;set;}

		public override void Execute()
		{
			if ( LoadingModel.Unloaded )
			{
				return;
			}
			
			if ( PlayerProfileModel.Email == null || PlayerProfileModel.Email == string.Empty )
			{
                if (!ApplicationModel.ForceAccountCreateShown
                    && !Tutorial.Active
                    && ApplicationModel.GameplayTimeInSeconds >= Config.General.ForceCreateAccountTotalSesionTimeSeconds
				    && LoadingModel.ForceCreateTime >= Config.General.ForceCreateAccountTime)
                {
                    UIController.Show(UserInterfaceStateType.ForceCreateAccount);
                    ApplicationModel.ForceAccountCreateShown = true;
                    PlayerProfileModel.CreateAccountSeen = true;
                    SaveApplicationModelSignal.Dispatch();
                }

                // The repeat branch is unreachable until the first forced display has happened.
                // Both branches cannot fire in the same run, because the first one sets
                // CreateAccountSeen.
                if (!ApplicationModel.ForceAccountCreateShown)
                {
                    return;
                }
                
                if (!Tutorial.Active
                    && !PlayerProfileModel.CreateAccountSeen
                    && LoadingModel.ForceCreateTime >= Config.General.ForceCreateAccountTime)
                {
                    UIController.Show(UserInterfaceStateType.ForceCreateAccount);
                    PlayerProfileModel.CreateAccountSeen = true;
                    LoadingModel.ForceCreateTime = 0;
                }
			}
		}
	}
}
