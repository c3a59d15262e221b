/*
 * Waits for the leaderboard-loaded signal, then hands the league model to the scroller view so it
 * can rebuild its rows. The listener is attached only between OnRegister and OnRemove.
 */
using strange.extensions.mediation.impl;

using jalnemex.strategy.league;

namespace jalnemex.strategy.scene.userInterface
{
	public class LeagueScrollerSupplierMediator : Mediator
	{
		[Inject]
		public LeagueScrollerSupplierView View { get; set; }
		[Inject]
		public LeagueModel LeagueModel { get; set; }
		[Inject]
		public LeaderboardLoadedSignal LeaderboardLoadedSignal { get; set; }

		public override void OnRegister()
		{
			LeaderboardLoadedSignal.AddListener(HandleLoaded);
		}

		public override void OnRemove()
		{
			LeaderboardLoadedSignal.RemoveListener(HandleLoaded);
		}

		private void HandleLoaded()
		{
			View.Setup(LeagueModel);
		}
	}
}
