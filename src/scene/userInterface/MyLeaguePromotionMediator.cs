/*
 * Fills the promotion screen once on register. It looks up the current and next league configs,
 * picks a promoted or demoted message, reads the next league's adjusted water and gold rewards,
 * hands it all to the view, and then dispatches PromoteLeagueSignal. Without a next address it
 * only logs and returns, so neither the view nor the signal is touched.
 */
using strange.extensions.mediation.impl;

using jalnemex.core.pools;
using jalnemex.core.persistance;
using jalnemex.strategy.player;
using jalnemex.strategy.league;
using jalnemex.strategy.currency;
using jalnemex.strategy.core.commerce;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeaguePromotionMediator : Mediator
	{
		[Inject]
		public MyLeaguePromotionView View { get; set; }
		[Inject]
		public PlayerModel PlayerModel { get; set; }
		[Inject]
		public PromoteLeagueSignal PromoteLeagueSignal { get; set; }
		[Inject]
		public LeagueService LeagueService { get; set; }
		[Inject]
		public GameConfigs GameConfigs { get; set; }

		public override void OnRegister()
		{
			var currentAddress = PlayerModel.League.Current;
			var nextAddress = PlayerModel.League.Next;
			var promotionText = string.Empty;

			if (nextAddress.Empty)
			{
				UnityEngine.Debug.Log("No next league defined!");
				return;
			}

			var currentLeague = GameConfigs.Get<LeagueImmutableInfo>(currentAddress);
			var nextLeague = GameConfigs.Get<LeagueImmutableInfo>(nextAddress);
			// Only a strictly higher next ID counts as a promotion; an equal ID gets the demoted
			// text.
			if (nextLeague.ID > currentLeague.ID)
			{
				promotionText = "You've been promoted!";
			}
			else
			{
				promotionText = "You've been demoted!";
			}

			var adjustedWater = 0;
			var adjustedGold = 0;
			var rewards = ListPool<Price>.Allocate();

			LeagueService.GetAdjustedRewards(nextAddress, rewards);

			// Types other than water and gold are ignored. If a type appears twice, the later
			// amount wins, and a missing type stays 0.
			foreach (var item in rewards)
			{
				switch (item.Type)
				{
					case CurrencyType.Water:
						adjustedWater = item.Amount;
						break;
					case CurrencyType.Gold:
						adjustedGold = item.Amount;
						break;
				}
			}

			ListPool<Price>.Free(ref rewards);

			View.Setup(new MyLeaguePromotionView.PromotionData()
			{
				OldLeagueIconPath = currentLeague.IconPath,
				NewLeagueIconPath = nextLeague.IconPath,
				LeagueName = string.Format("League level: {0} {1}", nextLeague.Name, RomanNumber.FromInt(nextAddress.Division)),
				OldDivision = RomanNumber.FromInt(currentAddress.Division),
				NewDivision = RomanNumber.FromInt(nextAddress.Division),
				PromotionText = promotionText,
				BonusGold = adjustedGold,
				BonusWater = adjustedWater
			});

			PromoteLeagueSignal.Dispatch();
		}
	}
}
