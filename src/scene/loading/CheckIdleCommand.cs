/*
 * Advances per-run counters: gameplay time on every run that is not unloaded, and the idle,
 * account and name timers only outside the tutorial.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class CheckIdleCommand : Command
	{
		[Inject] public Config          Config          { get; set; }
		[Inject] public LoadingModel LoadingModel { get; set; }
		[Inject] public UIControllerNew UIController    { get; set; }
		[Inject] public Tutorial        Tutorial        { get; set; }
		[Inject] public ApplicationModel ApplicationModel {get;set;}

		public override void Execute()
		{
			if ( LoadingModel.Unloaded )
			{
				return;
			}

            ApplicationModel.GameplayTimeInSeconds++;

			if ( !Tutorial.Active )
			{
				LoadingModel.TimeIdle++;
				LoadingModel.ForceCreateTime++;
				LoadingModel.PlayerNameTime++;
				// Equality shows the reload screen once per idle stretch: with MaxIdleTime 300, it
				// appears on the 300th run and not again until ResetIdlingCommand sets TimeIdle
				// back to 0.
				if ( LoadingModel.TimeIdle == Config.General.MaxIdleTime )
				{
					UIController.Show(UserInterfaceStateType.Reload);
				}
			}
		}
	}
}
