/*
 * Awards the result of a finished battle that was stored as a CSV string in the BattleModel
 * resource. Only the first row is read. Its columns follow the enum order, and the columns past
 * the second are optional with defaults. On a win, league rewards scaled by destroyed percentage
 * are added to gold and water, and win statistics and achievement counts are updated. Currency,
 * trophies and experience are then dispatched. The stored string is emptied so the same result is
 * not paid out again.
 */
using jalnemex.core.native.android;
using jalnemex.core.pools;
using jalnemex.strategy.animation;
using jalnemex.strategy.config;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.experience;
using jalnemex.strategy.league;
using jalnemex.strategy.services;
using jalnemex.strategy.starBonus;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.homesite
{
	public class AwardBattleLootCommand : Command
	{
		/// <summary>
		/// Names the columns of the first CSV row in the order they are read below.
		/// </summary>
		private enum BattleColumns
		{
			EarnedGold,
			EarnedWater,
			EarnedCups,
			EarnedStars,
			IsVictorious,
			DestroyedBuildingPercentage,
			EarnedExperience,
			IsMultiplayerBattle
		}

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public ResourceSaverService ResourceSaverService { get; set; }

		[Inject]
		public IncreaseStarBonusStarCountSignal IncreaseStarBonusStarCountSignal { get; set; }

		[Inject]
		public AddTrophiesSignal AddTrophiesSignal { get; set; }

		[Inject]
		public AddExperienceSignal AddExperienceSignal { get; set; }

		[Inject]
		public LeagueService LeagueService { get; set; }

		[Inject]
		public StatisticsModel StatisticsModel { get; set; }

		[Inject]
		public Config Config { get; set; }

		[Inject]
		public GPAchievementService GPAchievementService { get; set; }

		[Inject]
		public AwardBattleCurrencyAnimationSignal AwardBattleCurrencyAnimationSignal { get; set; }

		[Inject]
		public StoreCurrencySignal StoreCurrencySignal { get; set; }

		public override void Execute()
		{
			// Returns before the resource is cleared, so the pending result stays stored until a
			// later run with an updated profile.
			if (!Config.General.ProfileUpdated)
			{
				return;
			}
			string text = ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.BattleModel);
			// An empty string means there is no pending battle result; only the clearing below
			// runs.
			if (text != string.Empty)
			{
				List<string[]> rowDataListFromDataString = CSVFileParserService.GetRowDataListFromDataString(text);
				int earnedGold = int.Parse(rowDataListFromDataString[0][0]);
				int earnedWater = int.Parse(rowDataListFromDataString[0][1]);
				// Older or shorter rows fall back to defaults. For example, the row "120,80" gives
				// 0 cups, 0 stars, a loss, 0% destroyed, 0 experience and a single-player battle.
				int earnedCups = ((rowDataListFromDataString[0].Length > 2) ? int.Parse(rowDataListFromDataString[0][2]) : 0);
				int earnedStars = ((rowDataListFromDataString[0].Length > 3) ? int.Parse(rowDataListFromDataString[0][3]) : 0);
				bool isVictorious = ((rowDataListFromDataString[0].Length > 4) ? bool.Parse(rowDataListFromDataString[0][4]) : false);
				float destroyedBuildingPercentage = ((rowDataListFromDataString[0].Length > 5) ? float.Parse(rowDataListFromDataString[0][5]) : 0f);
				int earnedExperience = ((rowDataListFromDataString[0].Length > 6) ? int.Parse(rowDataListFromDataString[0][6]) : 0);
				bool isMultiplayerBattle = ((rowDataListFromDataString[0].Length > 7) ? bool.Parse(rowDataListFromDataString[0][7]) : false);
				if (isVictorious)
				{
					PlayerLeagueModel playerLeague = LeagueService.GetPlayerLeague();
					// Pooled list, returned with Free after the loop; reward types other than
					// Water and Gold are ignored.
					List<Price> list = ListPool<Price>.Allocate();
					LeagueService.GetAdjustedRewards(playerLeague.Current, list, destroyedBuildingPercentage);
					for (int i = 0; i < list.Count; i++)
					{
						Price price = list[i];
						switch (price.Type)
						{
						case CurrencyType.Water:
							earnedWater += price.Amount;
							break;
						case CurrencyType.Gold:
							earnedGold += price.Amount;
							break;
						}
					}
					ListPool<Price>.Free(ref list);
					StatisticsModel.AttacksWon++;
					// Only multiplayer victories add a star to the star bonus.
					if (isMultiplayerBattle)
					{
						IncreaseStarBonusStarCountSignal.Dispatch(1);
					}
					int battlesWon = 0;
					if (isMultiplayerBattle)
					{
						StatisticsModel.MpBattleWon++;
						battlesWon = StatisticsModel.MpBattleWon;
					}
					else
					{
						StatisticsModel.SpBattleWon++;
						battlesWon = StatisticsModel.SpBattleWon;
					}
					// Passes the win count for the kind of battle just won. The second argument is true
					// for single-player.
					GPAchievementService.BattleVictoryCountChanged(battlesWon, !isMultiplayerBattle);
				}
				// Both currencies are stored even when zero; the award animation plays only for
				// amounts above zero.
				StoreCurrencySignal.Dispatch(earnedGold, CurrencyType.Gold);
				StoreCurrencySignal.Dispatch(earnedWater, CurrencyType.Water);
				if (earnedGold > 0)
				{
					AwardBattleCurrencyAnimationSignal.Dispatch(CurrencyType.Gold);
				}
				if (earnedWater > 0)
				{
					AwardBattleCurrencyAnimationSignal.Dispatch(CurrencyType.Water);
				}
				// Trophies are dispatched on every result, win or loss.
				AddTrophiesSignal.Dispatch(earnedCups);
				if (earnedExperience > 0)
				{
					AddExperienceSignal.Dispatch(earnedExperience);
				}
			}
			// Runs for both empty and filled results, so a second Execute finds an empty string
			// and awards nothing.
			ResourceSaverService.SaverFileString(jalnemex.strategy.strings.ResourceType.BattleModel, string.Empty);
		}
	}
}
