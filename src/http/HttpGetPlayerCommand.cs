/*
 * Loads the player's whole saved state from the "get_player" reply. Success first compares the
 * reply's Version with Config.General.ApiVersion. On a mismatch it marks HTTP as disconnected,
 * shows the UpdateGame screen, dispatches HttpHandshakingDone and stops. Otherwise it fills, in
 * order, the staged home-site layout, the collectors, the army, research and unit type levels,
 * single-player battles, contracts, the profile and the VIP status. It then runs
 * FakeData.PostLoad, initialises the tutorial and asks HttpService for the next handshake request.
 * A failure logs the error and calls ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.context;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.strings;
using jalnemex.strategy.config;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.model.serialization;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.enemyRaid;
using jalnemex.strategy.experience;
using jalnemex.strategy.league;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.playerProfile.controller;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using LitJson;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Networking;
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.http
{
	public class HttpGetPlayerCommand : HttpBaseRequestCommand
	{
		/// <summary>
		/// Target type that LitJson fills from the full reply text; only the SinglePlayer array is
		/// picked out.
		/// </summary>
		private class SinglePlayerResponse
		{
			public BattleMutableModel[] SinglePlayer;
		}

		private class LayoutResponse
		{
			public string Layout;
		}

		/// <summary>
		/// Injected under the Player binding; LoadHomesite takes its EntitySetModel from this
		/// context rather than from the directly injected property.
		/// </summary>
		[Inject(BindingType.Player)]public JalnemexContext Context {get;set;}

		[Inject]public HttpService HttpService {get;set;}
		[Inject]public LeagueService LeagueService {get;set;}
		[Inject]public ExperienceSetModel ExperienceSetModel {get;set;}
		[Inject]public EntitySetModel EntitySetModel {get;set;}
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
		[Inject]public ReloadGameSignal ReloadGameSignal {get;set;}
		[Inject]public UnitService UnitService { get; set; }
		[Inject]public BuildingService BuildingService { get; set; }
		[Inject]public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
		[Inject]public army.controller.CreateArmyUnitSignal CreateArmyUnitSignal {get;set;}
		[Inject]public FakeData FakeData	{ get; set; }
		[Inject]public ResearchSetModel ResearchSetModel	{ get; set; }
		[Inject]public LaboratorySetModel LaboratorySetModel	{ get; set; }
		[Inject]public SinglePlayerBattleService SinglePlayerBattleService { get; set; }
		[Inject]public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }
		[Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
		[Inject]public ICrudRepository<Contract> Contracts	{ get; set; }
		[Inject]public VipService VipService	{ get; set; }
		[Inject]public VipStatusModel VipStatusModel	{ get; set; }
		[Inject]public PlayerService PlayerService	{ get; set; }
		[Inject] public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }
		[Inject] public IComponentRepository<ResearchMutableModel, ResearchType> ResearchMutableModels	{ get; set; }

		public override void Execute()
		{
			method = "get_player";
			MakeRequest();	
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpGetPlayerCommand: " + www.error);
			ConnectionLost();
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpGetPlayerCommand: " + www.downloadHandler.text);
			var jsonData = JsonMapper.ToObject(www.downloadHandler.text);
			var version = jsonData["Version"].TryInt();
			// Any difference counts as a mismatch, whether the server's version is higher or
			// lower.
			if (Config.General.ApiVersion != version)
			{
				HttpModel.State = HttpState.Disconnected;
				UIController.Show(UserInterfaceStateType.UpdateGame);
				// On a mismatch the handshake is reported done without NextHandshakeRequest, and
				// none of the Load steps run.
				HttpHandshakingDone.Dispatch();
				return;
			}

			// The layout is loaded first; it records PrevHqLevel, which
			// HttpGetPlayerProfileCommand later checks before offering RestoreSave.
			LoadHomesite(jsonData);
			LoadCollectors(jsonData);
			LoadArmy(jsonData);
			LoadResearch(jsonData);
			// Takes the raw text because LoadSinglePlayer maps it onto a typed class rather than
			// walking the JsonData.
			LoadSinglePlayer(www.downloadHandler.text);
			LoadContracts(jsonData);

			var player = jsonData["Profile"];
			// Profile loading is skipped when the Profile value is null.
			if(player != null){
				PlayerService.LoadFromJson(player);
			}
			LoadVipData(jsonData);
		
			// Runs only after every repository above has been filled; the tutorial and the next
			// handshake step follow it.
			FakeData.PostLoad();
			Tutorial.Initialize();   
			HttpService.NextHandshakeRequest();
		}

		/// <summary>
		/// The layout arrives as a JSON string inside the reply, so it is parsed a second time into
		/// LayoutItem values. StagedInstances is replaced by a new dictionary, which drops any
		/// earlier staged entities. A repeated id makes Dictionary.Add throw.
		/// </summary>
		private void LoadHomesite(JsonData jsonData) 
		{ 
			var entitySetModel = Context.Get<EntitySetModel>();		
			var layout = jsonData["Layout"].TryString();
			var layoutResponse = JsonMapper.ToObject<LayoutItem[]>(layout);
			entitySetModel.StagedInstances = new Dictionary<int, EntityMutableModel>();
			for(var i = 0; i < layoutResponse.Length; i++)
			{
				var layoutItem = layoutResponse[i];
				// The Headquarters entry's level is kept in PrevHqLevel; if there are several, the
				// last one read wins.
				if(layoutItem.type == (int)EntityType.Headquarters)
					PlayerProfileModel.PrevHqLevel = layoutItem.level;
				var entityMutableModel = new EntityMutableModel
				{
					ID = layoutItem.id,
					Coordinates = new Vector2(layoutItem.x, layoutItem.y),
					Level = layoutItem.level,
					Type = (EntityType) layoutItem.type,
					EntityState = EntityStateType.Idle
				};
				entitySetModel.StagedInstances.Add(entityMutableModel.ID, entityMutableModel);
			}
		}

		/// <summary>
		/// Field names must match the layout's JSON keys, because LitJson maps by name. x and y
		/// become the entity's Vector2 coordinates.
		/// </summary>
		private struct LayoutItem
		{
			public int id;
			public int type;
			public int x;
			public int y;
			public int level;
		}

		/// <summary>
		/// Collectors are replaced only when the key exists and its value is not null; otherwise
		/// the repository keeps its current contents.
		/// </summary>
		private void LoadCollectors(JsonData jsonData)
		{		
			if (jsonData.Keys.Contains("Collectors"))
			{
				var collectors = jsonData["Collectors"];
				if(collectors != null)
				{
					CollectorMutableModels.Clear ();
					var  collectorSerializer = new CollectorMutableModelSerializer ();
					for (var i = 0; i < collectors.Count; i++)
					{
						var collector = collectors[i];
						var collectorMutableModel = collectorSerializer.Deserialize(collector);
						CollectorMutableModels.Add(collectorMutableModel);
					}
				}
			}
		}

		/// <summary>
		/// Replaces UnitService.UnitMutableModels under the same rule as collectors: a missing or
		/// null "Army" leaves the existing units in place.
		/// </summary>
		private void LoadArmy(JsonData jsonData)
		{
			var unitImmutableModels = UnitService.UnitImmutableModels;
			var unitMutableModels = UnitService.UnitMutableModels;
			var unitMutableModelSerializer = new UnitMutableModelSerializer();

			if (jsonData.Keys.Contains("Army"))
			{
				var stagedUnitMutableModels = jsonData["Army"];
				if(stagedUnitMutableModels != null)
				{
					unitMutableModels.Clear();
					for (var i = 0; i < stagedUnitMutableModels.Count; i++)
					{
						var stagedUnitMutableModel = stagedUnitMutableModels[i];
						var unitMutableModel = unitMutableModelSerializer.Deserialize(stagedUnitMutableModel);

						unitMutableModels.Add(unitMutableModel);
					}
				}
			}
		}

		/// <summary>
		/// Research instances are merged with Update rather than cleared, so entries missing from
		/// the reply stay. UnitTypeDatas, by contrast, is cleared and rebuilt from ResearchTroops.
		/// </summary>
		private void LoadResearch(JsonData jsonData)
		{		
			if (jsonData.Keys.Contains("Research"))
			{
				var researchData = jsonData["Research"];
				if(researchData != null)
				{
					var researchInstancesJson = researchData["Research"];
					for (int i = 0, iMax = researchInstancesJson.Count; i < iMax; ++i)
					{
						JsonData dataJson = researchInstancesJson[i];
						ResearchMutableModel data = ResearchMutableModelSerializer.Default.Deserialize(dataJson);
						ResearchMutableModels.Update(data);
					}

					JsonData researchTroopsJson = researchData["ResearchTroops"];
					UnitTypeDatas.Clear();
					for (int i = 0; i < researchTroopsJson.Count; ++i)
					{
						var researchTroopJson = researchTroopsJson[i];
						int entityIntType = researchTroopJson["EntityType"].TryInt();
						// An EntityType of 0 ends the loop, dropping that entry and every one
						// after it. For example,
						// [{EntityType:5,Level:2},{EntityType:0},{EntityType:7}] keeps only type
						// 5.
						if (entityIntType == default(int))
						{
							break;
						}

						var entityType = (EntityType)entityIntType;
						int level = researchTroopJson["Level"].TryInt();
						UnitTypeDatas.Add(new UnitTypeData { EntityType = entityType, Level = level });
					}
				}
			}
		}

		private void LoadSinglePlayer(string text)
		{
			// Local battle definitions are loaded first; the server's progress overwrites the
			// saved instances, and the battles that it leaves out are created after it.
			var singlePlayerBattlesData = ResourceLoaderService.LoadFile(ResourceType.SinglePlayerBattleModels);
			var singlePlayerBattlesDescriptionData = ResourceLoaderService.LoadFile(ResourceType.SinglePlayerBattleDescriptions);
			SinglePlayerBattleService.DeserializeBattleInstances(singlePlayerBattlesData);
			SinglePlayerBattleService.DeserializeBattleDescriptions(singlePlayerBattlesDescriptionData);
			
			var response = JsonMapper.ToObject<SinglePlayerResponse>(text);
			// If the reply has no SinglePlayer array, the locally created instances stay. If it
			// has one, they are cleared and rebuilt from the server entries, keyed by ID.
			if (response != null && response.SinglePlayer != null)
			{
				SinglePlayerBattleSetModel.Instances.Clear();
				foreach (var battleInstance in response.SinglePlayer)
				{
					SinglePlayerBattleSetModel.Instances.Add(battleInstance.ID, battleInstance);
				}
			}
			SinglePlayerBattleService.CreateMissingBattleInstances();
			// Unlock state is worked out only once the instance set is complete, with the missing
			// battles filled in.
			SinglePlayerBattleService.CalculateLastUnlocked();
		}

		/// <summary>
		/// Uses the same replace rule as HttpGetContractsCommand, plus a null check on the array.
		/// </summary>
		void LoadContracts(JsonData jsonData)
		{
			var serializer = new ContractSerializer();

			if(jsonData.Keys.Contains("Contracts"))
			{
				var contractsData = jsonData["Contracts"];
				if(contractsData != null)
				{
					Contracts.Clear();
					for(int i = 0; i < contractsData.Count; ++i)
					{
						var contractData = contractsData[i];
						Contracts.Add(serializer.Deserialize(contractData));
					}
				}
			}
		}

		/// <summary>
		/// The status model is cleared first, then the fields are copied one by one onto the
		/// injected VipStatusModel instead of replacing it, so existing holders of that instance
		/// see the new values.
		/// </summary>
		void LoadVipData(JsonData jsonData)
		{
			var serializer = new VipStatusModelSerializer();

			if(jsonData.Keys.Contains("VipData"))
			{
				VipService.ClearStatusModel();

				var vipStatusModelData = jsonData["VipData"];
				var vipStatusModelTemp = serializer.Deserialize(vipStatusModelData);

				VipStatusModel.Level					= vipStatusModelTemp.Level;
				VipStatusModel.CurrentPoints			= vipStatusModelTemp.CurrentPoints;
				VipStatusModel.DayStreak				= vipStatusModelTemp.DayStreak;
				VipStatusModel.SubscriptionEndTime		= vipStatusModelTemp.SubscriptionEndTime;
				VipStatusModel.SubscriptionInventory	= vipStatusModelTemp.SubscriptionInventory;
				VipStatusModel.PointInventory			= vipStatusModelTemp.PointInventory;
				VipStatusModel.LastDailyBonusAwardTime	= vipStatusModelTemp.LastDailyBonusAwardTime;
				// Active is derived from the device's local time. An end time later than
				// DateTime.Now counts as active; an end equal to now or earlier does not.
				VipStatusModel.Active					= vipStatusModelTemp.SubscriptionEndTime > DateTime.Now;
			}
		}
	}
}
