/*
 * Fills the top screen with the player's current league, its trophy range and season end, its
 * adjusted rewards and, when there is one, the next league with its rewards. On register it fills
 * the panel at once, subscribes, and then dispatches the leaderboard load, so the loader shows
 * until the loaded signal refills the panel and hides it. Setup is public and is also called by
 * MyLeagueView before it shows this panel.
 */
using strange.extensions.mediation.impl;

using jalnemex.core.pools;
using jalnemex.core.persistance;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.player;
using jalnemex.strategy.league;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeagueTopMediator : Mediator
	{
		[Inject]
		public MyLeagueTopView View { get; set; }

		[Inject]
		public LeagueModel LeagueModel { get; set; }
		[Inject]
		public PlayerModel PlayerModel { get; set; }
		[Inject]
		public LeaderboardLoadSignal LeaderboardLoadSignal { get; set; }
		[Inject]
		public LeaderboardLoadedSignal LeaderboardLoadedSignal { get; set; }
		[Inject]
		public GameConfigs GameConfigs { get; set; }
		[Inject]
		public LeagueService LeagueService { get; set; }

		public override void OnRegister()
		{
			Setup();

			// Listeners are attached before the dispatch below so that HandleLoadTop sees this
			// very load.
			LeaderboardLoadSignal.AddListener(HandleLoadTop);
			LeaderboardLoadedSignal.AddListener(HandleLoadedTop);

			LeaderboardLoadSignal.Dispatch();
		}

		public override void OnRemove()
		{
			LeaderboardLoadSignal.RemoveListener(HandleLoadTop);
			LeaderboardLoadedSignal.RemoveListener(HandleLoadedTop);
		}

		public void Setup()
		{
			var leagueInfo = GameConfigs.Get<LeagueImmutableInfo>(PlayerModel.League.Current);
			var nextLeague = LeagueModel.GetNextLeague(leagueInfo.ID);

			var leagueName = string.Format("{0} {1}", leagueInfo.Name, RomanNumber.FromInt(leagueInfo.Address.Division));
			var rankRange = string.Empty;

			if (nextLeague != null)
			{
				// The range ends one below the next league's threshold: 1200 and 1600 give "1200 -
				// 1599", with both numbers passed through ToSpaceString.
				rankRange = string.Format("{0} - {1}", leagueInfo.Trophies.ToSpaceString(), (nextLeague.Trophies - 1).ToSpaceString());

				var nextLeagueName = string.Format("{0} {1}", nextLeague.Name, RomanNumber.FromInt(nextLeague.Address.Division));
				View.SetupNextLeague(nextLeagueName, nextLeague.IconPath);

				var tempNextPrices = ListPool<Price>.Allocate();
				LeagueService.GetAdjustedRewards(nextLeague.Address, tempNextPrices);

				var waterBonus = 0;
				var goldBonus = 0;

				for (var i = 0; i < tempNextPrices.Count; i++)
				{
					var item = tempNextPrices[i];
					switch (item.Type)
					{
						case jalnemex.strategy.currency.CurrencyType.Water:
							waterBonus = item.Amount;
							break;
						case jalnemex.strategy.currency.CurrencyType.Gold:
							goldBonus = item.Amount;
							break;
					}
				}

				// Passing true routes these amounts to the next-league labels.
				View.SetupBonus(waterBonus, goldBonus, true);
				ListPool<Price>.Free(ref tempNextPrices);
			}
			else
			{
				// The top league has no upper bound: 1200 trophies gives "1200+", and the
				// next-league panel is hidden.
				rankRange = string.Format("{0}+", leagueInfo.Trophies.ToSpaceString());
				View.HideNextLeague();
			}

			View.SetupLeague(leagueName, leagueInfo.IconPath, rankRange, LeagueModel.SeasonEndTime);

			var tempPrices = ListPool<Price>.Allocate();
			LeagueService.GetAdjustedRewards(leagueInfo.Address, tempPrices);

			var adjustedWater = 0;
			var adjustedGold = 0;
			for (var i = 0; i < tempPrices.Count; i++)
			{
				var item = tempPrices[i];
				switch (item.Type)
				{
					case currency.CurrencyType.Water:
						adjustedWater = item.Amount;
						break;
					case currency.CurrencyType.Gold:
						adjustedGold = item.Amount;
						break;
				}
			}

			// Passing false routes the current league's amounts to the main bonus labels.
			View.SetupBonus(adjustedWater, adjustedGold, false);

			ListPool<Price>.Free(ref tempPrices);
		}

		private void HandleLoadTop()
		{
			View.ShowLoader(true);
		}

		private void HandleLoadedTop()
		{
			// The leaderboard's answer brings the season's end, which the league panel shows.
			Setup();
			View.ShowLoader(false);
		}
	}
}
