/*
 * Prompts a player still named "Player" to choose a name, but only outside the tutorial, only
 * while renaming is allowed, and only when no rename is already open.
 */
using jalnemex.strategy.config;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class CheckPlayerNameCommand : Command
	{
		[Inject] public Config           Config           { get; set; }
		[Inject] public LoadingModel     LoadingModel     { get; set; }
		[Inject] public UIControllerNew  UIController     { get; set; }
		[Inject] public Tutorial     Tutorial         { get; set; }
		[Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
		[Inject] public PlayerService PlayerService {get;set;}
		[Inject] public ApplicationModel ApplicationModel {get;set;}

		public override void Execute()
		{
			// IsChangingName is set whenever the prompt opens, so this guard blocks further
			// prompts while one is active.
			if (LoadingModel.Unloaded || Tutorial.Active || PlayerProfileModel.IsChangingName
			    || PlayerProfileModel.Name != "Player" || !PlayerProfileModel.IsNameChangeable)
			{
				return;
			}

			// The first prompt waits on total gameplay time. A postponed prompt instead waits on
			// PlayerNameTime and clears its flag when shown. The two branches exclude each other
			// because the first does not change NameChangedPostponed.
			if ( !PlayerProfileModel.NameChangedPostponed
			     && ApplicationModel.GameplayTimeInSeconds >= Config.General.PlayerNameGameplaySeconds )
			{
				PlayerProfileModel.IsChangingName = true;
				UIController.Show( UserInterfaceStateType.PlayerName );
			}

			if ( PlayerProfileModel.NameChangedPostponed
			     && LoadingModel.PlayerNameTime >= Config.General.PlayerNameTimeoutSeconds )
			{
				PlayerProfileModel.IsChangingName = true;
				PlayerProfileModel.NameChangedPostponed = false;
				UIController.Show( UserInterfaceStateType.PlayerName );
			}
		}
	}
}
