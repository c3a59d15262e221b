/*
 * Pushes a snapshot of player state to the server as update_player. It sends the profile name,
 * experience, current and best trophies, and gold, water and ruby amounts. It also sends the
 * statistics counters and the cached profile from PlayerService.ReadCache. Every value is read
 * when Execute runs, so later changes go out only with a later update. The reply and any error are
 * only logged.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.experience;
using jalnemex.strategy.http;
using jalnemex.strategy.league;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Player data synchronisation here </summary>
	public class HttpUpdatePlayerCommand : HttpBaseRequestCommand
	{
		[Inject] public ExperienceSetModel ExperienceSetModel { get; set; }
		[Inject] public PlayerModel PlayerModel { get; set; }
		[Inject] public CurrencySetModel CurrencySetModel { get; set; }
		[Inject] public StatisticsModel StatisticsModel { get; set; }
		[Inject] public Tutorial Tutorial { get; set; }
		[Inject] public PlayerService PlayerService { get; set; }

		public override void Execute()
		{
			method = "update_player";

			AddField("Name",			PlayerProfileModel.Name);
			AddField("Xp", 				ExperienceSetModel.Experience);
			AddField("Trophies", 		PlayerModel.League.Trophies);
			AddField("BestTrophies", 	PlayerModel.League.AllTimeBestTrophies);
			
			var gold = CurrencySetModel.GetCurrencyAmount(CurrencyType.Gold);
			
			AddField("Gold", 			CurrencySetModel.GetCurrencyAmount(CurrencyType.Gold));
			AddField("Water", 			CurrencySetModel.GetCurrencyAmount(CurrencyType.Water));
			AddField("Ruby", 			CurrencySetModel.GetCurrencyAmount(CurrencyType.Ruby));
			AddField("AttacksWon",		StatisticsModel.AttacksWon);
			AddField("DefencesWon",		StatisticsModel.DefencesWon);
			AddField("TroopsDonated",	StatisticsModel.TroopsDonated);
			AddField("TroopsReceived",	StatisticsModel.TroopsReceived);
			AddField("Power",			StatisticsModel.Power);

			// The cached profile travels as its own Profile field alongside the individual values
			// above.
			var profile = PlayerService.ReadCache();
			AddField("Profile", profile);

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdatePlayerCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdatePlayerCommand: " + www.downloadHandler.text);
		}
	}
}
