/*
 * Handles the league window's buttons. Closing hides the window, the alliance and player buttons
 * open those windows and hide this one, and the info, back and OK buttons switch the view between
 * its leagues and top screens. Button sounds from the view are forwarded to the sound signal. If
 * the player has a next league address on register, the window opens on the promotion screen.
 */
using strange.extensions.mediation.impl;

using jalnemex.strategy.player;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeagueMediator : Mediator
	{
		[Inject]
		public MyLeagueView View { get; set; }
		[Inject]
		public UIControllerNew UIController { get; set; }
		[Inject]
		public PlayerModel PlayerModel { get; set; }
		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		public override void OnRegister()
		{
			View.CloseButton.onClick.AddListener(HandleCloseClick);
			View.BackgroundButton.onClick.AddListener(HandleCloseClick);
			View.TopAlliancesButton.onClick.AddListener(HandleTopAllianceClick);
			View.TopPlayers.onClick.AddListener(HandleTopPlayerClick);
			View.InfoButton.onClick.AddListener(HandleInfoClick);
			View.BackButton.onClick.AddListener(HandleBackClick);
			View.OkButton.onClick.AddListener(HandleOkClick);
			View.ButtonClicked += HandleSound;

			if (!PlayerModel.League.Next.Empty)
			{
				View.ShowScreen(MyLeagueState.Promotion);
			}
		}

		/// <summary>
		/// This mirrors OnRegister one for one; a listener added there without a matching removal
		/// here stays on the button after this mediator is removed.
		/// </summary>
		public override void OnRemove()
		{
			View.CloseButton.onClick.RemoveListener(HandleCloseClick);
			View.BackgroundButton.onClick.RemoveListener(HandleCloseClick);
			View.TopAlliancesButton.onClick.RemoveListener(HandleTopAllianceClick);
			View.TopPlayers.onClick.RemoveListener(HandleTopPlayerClick);
			View.InfoButton.onClick.RemoveListener(HandleInfoClick);
			View.BackButton.onClick.RemoveListener(HandleBackClick);
			View.OkButton.onClick.RemoveListener(HandleOkClick);
			View.ButtonClicked -= HandleSound;
		}

		private void HandleCloseClick()
		{
			UIController.Hide(UserInterfaceStateType.MyLeague);
		}

		private void HandleTopAllianceClick()
		{
			UIController.Show(UserInterfaceStateType.TopAlliances);
			UIController.Hide(UserInterfaceStateType.MyLeague);
		}

		private void HandleTopPlayerClick()
		{
			UIController.Show(UserInterfaceStateType.TopPlayers);
			UIController.Hide(UserInterfaceStateType.MyLeague);
		}

		private void HandleInfoClick()
		{
			this.View.ShowScreen(MyLeagueState.Leagues);
		}
		
		/// <summary>
		/// Back and OK both return to the top screen, which ShowScreen refreshes through
		/// MyLeagueTopMediator.Setup.
		/// </summary>
		private void HandleBackClick()
		{
			this.View.ShowScreen(MyLeagueState.Top);
		}

		private void HandleOkClick()
		{
			this.View.ShowScreen(MyLeagueState.Top);
		}

		private void HandleSound(UISoundType type)
		{
			PlaySoundTypeSignal.Dispatch(type);
		}
	}
}
