/*
 * Refreshes the player's profile from "get_player_profile". Execute dispatches
 * UpdateHomeSiteSignal and then sends the request. Success copies the name, experience, the three
 * currencies, trophies and battle statistics into their models, raises the matching change
 * signals, saves currencies and recalibrates the league. It may then show the RestoreSave screen,
 * and finally dispatches the loot award, requests the next handshake step and loads enemy raids. A
 * failure logs the error and calls ConnectionLost.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.enemyRaid;
using jalnemex.strategy.entity;
using jalnemex.strategy.experience;
using jalnemex.strategy.league;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.playerProfile.controller;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using LitJson;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Networking;
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.http
{
	public class HttpGetPlayerProfileCommand : HttpBaseRequestCommand
	{
		[Inject]public HttpService HttpService {get;set;}
		[Inject]public LeagueService LeagueService {get;set;}
		[Inject]public ExperienceSetModel ExperienceSetModel {get;set;}
		[Inject]public EntitySetModel EntitySetModel {get;set;}
		[Inject]public PlayerModel PlayerModel {get;set;}
		[Inject]public ChangePlayerNameSignal ChangePlayerNameSignal {get;set;}
		[Inject]public CurrencySetModel CurrencySetModel {get;set;}
		[Inject]public CurrencyAmountChangedSignal CurrencyAmountChangedSignal {get;set;}
		[Inject]public PlayerExperienceChangedSignal PlayerExperienceChangedSignal {get;set;}
		[Inject]public HttpHandshakingDone HttpHandshakingDone {get;set;}
		[Inject]public SaveCurrencySetModelSignal SaveCurrencySetModelSignal {get;set;}
		[Inject]public UIControllerNew UIController {get;set;}
		[Inject]public Tutorial Tutorial {get;set;}
		[Inject]public StatisticsModel StatisticsModel {get;set;}
		[Inject]public UpdateHomeSiteSignal UpdateHomeSiteSignal {get;set;}
		[Inject]public AwardBattleLootSignal AwardBattleLootSignal {get;set;}
		[Inject]public Config Config {get;set;}
		[Inject]public LoadEnemyRaidSignal LoadEnemyRaidSignal {get;set;}

		public override void Execute()
		{
			UpdateHomeSiteSignal.Dispatch();
			method = "get_player_profile";	
			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpGetPlayerProfileCommand: " + www.error);	
			ConnectionLost();
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpGetPlayerProfileCommand: " + www.downloadHandler.text);
			JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);
			PlayerProfileModel.Name = jsonData["Name"].TryString();
			// The level is reset to 1 each time, and CalculatePlayerLevel then runs with the newly
			// set Experience.
			ExperienceSetModel.Level = 1;
			ExperienceSetModel.Experience = jsonData["Xp"].TryInt();
			ExperienceSetModel.CalculatePlayerLevel();
			PlayerExperienceChangedSignal.Dispatch(false);
			
			var gold = jsonData["Gold"].TryInt();
			var water = jsonData["Water"].TryInt();
			var ruby = jsonData["Ruby"].TryInt();
			// Amounts are written to the model before the change signals fire, and the save signal
			// is dispatched after all three.
			CurrencySetModel.CurrencyInstances[CurrencyType.Gold].Amount = gold;
			CurrencySetModel.CurrencyInstances[CurrencyType.Water].Amount = water;
			CurrencySetModel.CurrencyInstances[CurrencyType.Ruby].Amount = ruby;
			CurrencyAmountChangedSignal.Dispatch(CurrencyType.Gold, gold);
			CurrencyAmountChangedSignal.Dispatch(CurrencyType.Water, water);
			CurrencyAmountChangedSignal.Dispatch(CurrencyType.Ruby, ruby);
			SaveCurrencySetModelSignal.Dispatch();

			// Both trophy values are set before LeagueService.Calibrate runs.
			PlayerModel.League.Trophies = jsonData["Trophies"].TryInt();
			PlayerModel.League.AllTimeBestTrophies = jsonData["BestTrophies"].TryInt();
			LeagueService.Calibrate();

			StatisticsModel.AttacksWon = jsonData["AttacksWon"].TryInt();
			StatisticsModel.DefencesWon = jsonData["DefencesWon"].TryInt();
			StatisticsModel.TroopsDonated = jsonData["TroopsDonated"].TryInt();
			StatisticsModel.TroopsReceived = jsonData["TroopsReceived"].TryInt();
			
			// RestoreSave is offered only on first login when PrevHqLevel, stored from the layout
			// by HttpGetPlayerCommand, is 3 or more; a level-2 headquarters shows nothing.
			if (PlayerProfileModel.FirstLogin && PlayerProfileModel.PrevHqLevel >= 3)
				UIController.Show(UserInterfaceStateType.RestoreSave);
			// The flag is set before the loot award, the next handshake step and the raid loading
			// that follow.
			Config.General.ProfileUpdated = true;
			AwardBattleLootSignal.Dispatch();
			HttpService.NextHandshakeRequest();
			LoadEnemyRaidSignal.Dispatch();
		}
	}
}
