/*
 * Shows the rate-us popup outside the tutorial once total gameplay time passes its timeout and
 * RateUsShownCount is still below the configured show count.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class CheckRateUsCommand : Command
	{
		[Inject] public Config          Config          { get; set; }
		[Inject] public LoadingModel    LoadingModel    { get; set; }
		[Inject] public UIControllerNew UIController    { get; set; }
		[Inject] public Tutorial        Tutorial        { get; set; }
		[Inject] public PlayerModel     PlayerModel     { get; set; }
		[Inject] public PlayerService PlayerService {get;set;}
		[Inject] public ApplicationModel ApplicationModel {get;set;}

		public override void Execute()
		{
			if ( LoadingModel.Unloaded )
			{
				return;
			}

			if ( !Tutorial.Active
			     && PlayerModel.RateUsShownCount < Config.General.RateUsPopupShowCount
			     && ApplicationModel.GameplayTimeInSeconds >= Config.General.RateUsPopupTimeoutSeconds )
			{
				UIController.Show(UserInterfaceStateType.RateUs);
                // Each qualifying run shows the popup and raises the count; the increment goes
                // through PlayerService.Model, while the check above reads the injected
                // PlayerModel.
                PlayerService.Model.RateUsShownCount++;
			}
		}
	}
}
