using System;
using System.Collections.Generic;
using System.IO;
using jalnemex.strategy.core;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.enemyRaid;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using jalnemex.strategy.scene.userInterface;
using System.Linq;
using strange.extensions.context.impl;
using Xunit;

namespace Game.Tests
{
	public class BattleTests
	{
		private readonly List<string> printed = new List<string>();
		private GamePlayer player;
		private MVCSContext site;

		/// <summary>
		/// Starts the game, fills the single-player levels as HttpGetPlayerCommand does from the
		/// level descriptions (the player's data comes from the server otherwise), gives the player
		/// a gold balance, as the home base's load would, then loads the single-player battle site
		/// and the selected level.
		/// </summary>
		private SinglePlayerBattleService LoadFirstLevel(int level = 1)
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			player = new GamePlayer(printed.Add);
			player.Run(300);
			var main = (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;
			main.injectionBinder.GetInstance<CurrencySetModel>().CurrencyInstances = new Dictionary<CurrencyType, CurrencyMutableModel> { { CurrencyType.Gold, new CurrencyMutableModel(CurrencyType.Gold, 100) } };
			var loader = main.injectionBinder.GetInstance<ResourceLoaderService>();
			var service = main.injectionBinder.GetInstance<SinglePlayerBattleService>();
			service.DeserializeBattleInstances(loader.LoadFile(ResourceType.SinglePlayerBattleModels));
			service.DeserializeBattleDescriptions(loader.LoadFile(ResourceType.SinglePlayerBattleDescriptions));
			service.CreateMissingBattleInstances();
			service.CalculateLastUnlocked();
			main.injectionBinder.GetInstance<SinglePlayerBattleSetModel>().SelectedLevelID = level;

			main.injectionBinder.GetInstance<LoadSinglePlayerBattleSiteSignal>().Dispatch();
			player.Frames(100);
			site = (MVCSContext)player.ContextOf("SinglePlayerBattleSite");
			Assert.NotNull(site);
			player.Frames(10);
			return service;
		}

		private T Get<T>()
		{
			return site.injectionBinder.GetInstance<T>();
		}

		private void Damage(int buildingID, float share)
		{
			var building = GameEntity.Building(buildingID);
			Get<DamageEntitySignal>().Dispatch(building, share * Get<jalnemex.strategy.ai.GameEntityService>().GetMaxHealth(building));
			player.Frames(5);
		}

		[Fact]
		public void TheFirstSinglePlayerLevelLoadsIntoTheBattleSiteAndTheFirstTroopStartsTheBattle()
		{
			var service = LoadFirstLevel();

			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
			Assert.Contains("SinglePlayerBattleSiteContext", player.StartedContexts);
			Assert.Equal(1, service.GetSelectedLevelID());
			Assert.False(service.GetInstance(1).Locked);
			Assert.True(service.GetInstance(2).Locked);
			Assert.Equal(new[] { 1, 2 }, Get<EntitySetModel>().EntityInstances.Keys);
			Assert.Equal(500, Get<EntityLootService>().GetTotalRemainingLoot(CurrencyType.Gold));
			Assert.False(Get<BattleModel>().IsMultiplayerBattle);

			// The battle screen moves the site to loading, then preparation; the first troop
			// that spawns starts the battle, and only the first.
			var state = Get<BattleSiteStateModel>();
			Assert.Equal(BattleSiteStateType.Preparation, state.State);
			Get<jalnemex.strategy.army.controller.UnitSpawnedSignal>().Dispatch(1);
			Assert.Equal(BattleSiteStateType.Battle, state.State);
			Get<EndBattleSignal>().Dispatch();
			Assert.Equal(BattleSiteStateType.BattleEnd, state.State);
			Get<jalnemex.strategy.army.controller.UnitSpawnedSignal>().Dispatch(2);
			Assert.Equal(BattleSiteStateType.BattleEnd, state.State);
		}

		[Fact]
		public void AStorageLosesLootAsItIsDamagedAndABattleWithoutStarsUnlocksNothing()
		{
			var service = LoadFirstLevel();
			var battle = Get<BattleModel>();

			Damage(2, 0.5f);
			Assert.Equal(250, battle.EarnedResources[CurrencyType.Gold]);
			Assert.Equal(250, Get<EntityLootService>().GetTotalRemainingLoot(CurrencyType.Gold));

			Get<EndBattleSignal>().Dispatch();
			player.Frames(10);

			Assert.Equal(0, battle.EarnedStars);
			Assert.False(battle.Victory);
			Assert.Equal(0, service.GetInstance(1).StarsEarned);
			// The level keeps the loot that is left for the next attack.
			Assert.Equal(250, service.GetRemainingBattleLoot(1)[CurrencyType.Gold]);
			Assert.True(service.GetInstance(2).Locked);
			Assert.Equal(1, service.GetLastUnlockedLevelID());
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void DestroyingTheHeadquartersEarnsStarsAndAWonBattleUnlocksTheNextLevel()
		{
			var service = LoadFirstLevel();
			var battle = Get<BattleModel>();
			Damage(2, 0.5f);

			// The headquarters is half of the buildings: 50 % gives two stars, its fall a third.
			Damage(1, 1f);
			Assert.Equal(0.5f, battle.DestroyedBuildingPercentage);
			Assert.True(battle.HeadquartersDestroyed);
			Assert.Equal(3, battle.EarnedStars);
			Assert.True(battle.Victory);

			Get<EndBattleSignal>().Dispatch();
			player.Frames(10);

			Assert.Equal(3, service.GetInstance(1).StarsEarned);
			Assert.False(service.GetInstance(2).Locked);
			Assert.Equal(2, service.GetLastUnlockedLevelID());
			// The result is saved for the home site to award, the levels for the next start.
			var loader = Get<ResourceLoaderService>();
			Assert.Contains("250|0|0|3|True|0.5", loader.LoadFile(ResourceType.BattleModel));
			Assert.Contains("\"StarsEarned\":3", loader.LoadFile(ResourceType.SinglePlayerBattleModels));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void DestroyingEveryBuildingEndsTheBattle()
		{
			LoadFirstLevel();
			DeployGunner(new Coordinate(1, 1));
			Damage(1, 1f);
			Assert.Equal(BattleSiteStateType.Battle, Get<BattleSiteStateModel>().State);

			Damage(2, 1f);
			// The end waits for the shots in flight, at least the configured end delay.
			player.Frames(50, 0.1f);

			Assert.Equal(1f, Get<BattleModel>().DestroyedBuildingPercentage);
			Assert.Equal(BattleSiteStateType.BattleEnd, Get<BattleSiteStateModel>().State);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void ADeployedTroopSpawnsWhereItIsDroppedStartsTheBattleAndDamagesABuilding()
		{
			LoadFirstLevel();
			var unit = DeployGunner(new Coordinate(1, 1));
			var state = Get<BattleSiteStateModel>();

			Assert.Equal(jalnemex.strategy.army.UnitType.AgressiveAttack, unit.UnitType);
			Assert.Equal(new Coordinate(1, 1), unit.Coordinate);
			Assert.Equal(BattleSiteStateType.Battle, state.State);
			// The scene's view layers hold the level's buildings and the troop.
			var root = ((UnityEngine.GameObject)site.contextView).transform;
			Assert.Equal(Get<EntitySetModel>().EntityInstances.Count, root.Find("BuildingViewLayer").childCount);
			Assert.Equal(1, root.Find("UnitViewLayer").childCount);

			// The site's frames run the troop: it walks to a building and fires at it.
			var entities = Get<jalnemex.strategy.ai.GameEntityService>();
			var buildings = Get<EntitySetModel>().EntityInstances.Keys.Select(GameEntity.Building).ToList();
			float health = buildings.Sum(entities.GetHealth);
			TickUntil(() => buildings.Sum(entities.GetHealth) < health);
			Assert.True(buildings.Sum(entities.GetHealth) < health);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Deploys a level 0 gunner the player unlocked and trained, as the home site leaves them, at the given tile.
		/// </summary>
		private jalnemex.strategy.army.UnitRuntimeData DeployGunner(Coordinate at)
		{
			var typeData = new jalnemex.strategy.army.UnitTypeData { EntityType = EntityType.Gunner, Level = 0 };
			Get<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitTypeData>>().Add(typeData);
			var unit = new jalnemex.strategy.army.UnitRuntimeData { EntityId = Get<UnitService>().GetModelByEntityType(EntityType.Gunner).ID, MutableEntityID = typeData.ID, UnitType = jalnemex.strategy.army.UnitType.PeacefulAtHome };
			Get<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitRuntimeData>>().Add(unit);
			Get<Selection>().SelectedUnit = typeData.ID;
			Get<jalnemex.strategy.army.DeploySelectedArmyUnitSignal>().Dispatch(at);
			player.Frames(5);
			return unit;
		}

		/// <summary>Runs the site's frames (its SiteView's ticks) until the condition holds, or 1200 of them; a shot lands when its flight time has passed on the clock.</summary>
		private void TickUntil(Func<bool> done)
		{
			for (int frame = 0; frame < 1200 && !done(); frame++)
			{
				player.Frames(1, 0.1f);
				System.Threading.Thread.Sleep(5);
			}
		}

		[Fact]
		public void ADefenceTowerFiresAtATroopInItsRangeUntilItDies()
		{
			LoadFirstLevel(2);
			var unit = DeployGunner(new Coordinate(16, 14));
			var troop = GameEntity.Unit(unit.ID);
			var entities = Get<jalnemex.strategy.ai.GameEntityService>();
			float health = entities.GetHealth(troop);

			TickUntil(() => entities.GetHealth(troop) < health);
			Assert.True(entities.GetHealth(troop) < health);

			// Its shots go on until the troop dies and its view leaves the battle.
			var views = Get<jalnemex.core.repositories.IUnindexedComponentRepository<jalnemex.strategy.buildings.GameEntityView, GameEntity>>();
			Assert.NotNull(views.FindByKey(troop));
			TickUntil(() => views.FindByKey(troop) == null);
			Assert.Null(views.FindByKey(troop));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void AHiddenTrapShowsItselfAndFiresWhenATroopComesNear()
		{
			LoadFirstLevel(3);
			var stealth = Get<jalnemex.strategy.entity.stealth.EntityStealthSetModel>().InstanceVisibility;
			Assert.False(stealth[2]);
			var troop = GameEntity.Unit(DeployGunner(new Coordinate(16, 14)).ID);
			var entities = Get<jalnemex.strategy.ai.GameEntityService>();
			float health = entities.GetHealth(troop);

			TickUntil(() => entities.GetHealth(troop) < health);

			Assert.True(entities.GetHealth(troop) < health);
			Assert.True(stealth[2]);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		private MainContext Main => (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;

		/// <summary>Starts the game of the install at the given folder, against the given server (a new one when null).</summary>
		private void StartInstall(string persistentPath, GameServerStandIn.GameServer server = null)
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistentPath);
			player = new GamePlayer(printed.Add, server);
			player.Run(300);
		}

		/// <summary>
		/// A defender's install starts, moves a wall (ID 8) of its base, which its home site saves on
		/// the server; another install, a player of its own, attacks from the home site: the battle
		/// site searches the server for an opponent, the defender, and the battle starts.
		/// </summary>
		private string FightAnotherPlayersBase()
		{
			string defenderPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			StartInstall(defenderPath);
			var home = (MVCSContext)player.ContextOf("HomeSite");
			home.injectionBinder.GetInstance<EntitySetModel>().EntityInstances[8].Coordinates = new UnityEngine.Vector2(30, 14);
			home.injectionBinder.GetInstance<EntityRepositionAppliedSignal>().Dispatch(8, new UnityEngine.Vector2(30, 14));
			player.Frames(40, 1f);

			StartInstall(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), player.Server);
			// The battle selection's find-match button pays the match and attacks; the battle screen then searches.
			home = (MVCSContext)player.ContextOf("HomeSite");
			home.injectionBinder.GetInstance<UIControllerNew>().Show(UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			((UnityEngine.GameObject)home.contextView).transform.Find("UI/SafeArea/BattleSelection/MultiplayerView/FindMatchButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(130);
			site = (MVCSContext)player.ContextOf("BattleSite");
			Assert.NotNull(site);
			Get<jalnemex.strategy.army.controller.UnitSpawnedSignal>().Dispatch(1);
			return defenderPath;
		}

		[Fact]
		public void AnotherPlayersBaseFromTheServerIsFoughtAndItsLootAndTrophiesReachThePlayersModels()
		{
			string defenderPath = FightAnotherPlayersBase();
			var battle = Get<BattleModel>();
			var headquarters = GameEntity.Building(Get<EntityService>().GetFirstEntityID(EntityType.Headquarters));
			Damage(headquarters.ID, 1f);
			// Every other building falls too: the attack earns all five stars.
			foreach (int id in Get<EntitySetModel>().EntityInstances.Keys.ToList())
				Damage(id, 1f);
			Assert.Equal(5, battle.EarnedStars);
			// The battle's building mediator shows the fallen building as rubble.
			Assert.Equal(jalnemex.strategy.entity.wall.AnimatorPartSettings.Rubble, Get<jalnemex.core.repositories.IUnindexedComponentRepository<jalnemex.strategy.buildings.GameEntityView, GameEntity>>().FindByKey(headquarters).ActivePattern);

			Assert.True(battle.IsMultiplayerBattle);
			// The start read the match prices that the battle selection charges by headquarters level.
			Assert.Equal(50, Main.injectionBinder.GetInstance<jalnemex.strategy.multiplayer.MatchMakingModel>().GetMatchDescription(0).Price);
			Assert.Equal(10, Get<EntitySetModel>().EntityInstances.Count);
			Assert.Equal(new UnityEngine.Vector2(30, 14), Get<EntitySetModel>().EntityInstances[8].Coordinates);
			Assert.True(battle.CupMaximum > 0 && battle.CupPenalty < 0);
			Assert.True(battle.Victory);
			Assert.Equal(battle.CupMaximum, battle.EarnedCups);
			int loot = battle.EarnedResources[CurrencyType.Gold];
			Assert.True(loot > 0);
			var gold = Main.injectionBinder.GetInstance<CurrencySetModel>();
			int goldBefore = gold.GetCurrencyInstanceByType(CurrencyType.Gold).Amount;

			// The battle timer runs out.
			Get<ExecuteBattleSiteStateTransitionSignal>().Dispatch(BattleSiteCommandType.ToNext);
			Assert.Equal(BattleSiteStateType.BattleEnd, Get<BattleSiteStateModel>().State);
			Assert.Equal(battle.CupMaximum, Main.injectionBinder.GetInstance<jalnemex.strategy.battleLog.BattleLogSetModel>().AttackLogs.Last().LootTrophies);
			Main.injectionBinder.GetInstance<LoadHomeSiteSignal>().Dispatch();
			player.Frames(200);

			Assert.Null(player.ContextOf("BattleSite"));
			Assert.NotNull(player.ContextOf("HomeSite"));
			Assert.Equal(battle.CupMaximum, Main.injectionBinder.GetInstance<jalnemex.strategy.player.PlayerModel>().League.Trophies);
			Assert.Equal(goldBefore + loot, gold.GetCurrencyInstanceByType(CurrencyType.Gold).Amount);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));

			// The battle log's entry shows the five stars at the attacker and, once its focus brings the raid, at the defender.
			Press(HomeScreen("Home/LogButton"));
			Press(HomeScreen("BattleLog/AttackLogButton"));
			Assert.Equal(5, FilledStars());
			player.Frames(40, 1f);
			StartInstall(defenderPath, player.Server);
			player.Frames(40, 1f);
			UnityEngine.EngineLoop.SendApplicationFocus(false);
			UnityEngine.EngineLoop.SendApplicationFocus(true);
			Press(HomeScreen("Home/LogButton"));
			Assert.Equal(5, FilledStars());
		}

		/// <summary>The stars filled on the battle log's only plate, of the five that it holds.</summary>
		private int FilledStars()
		{
			var stars = HomeScreen("BattleLog/LogContainer").GetComponentInChildren<LogPlate>().transform.Find("Stars");
			Assert.Equal(5, stars.childCount);
			return Enumerable.Range(0, stars.childCount).Count(i => stars.GetChild(i).Find("Filled").gameObject.activeSelf);
		}

		[Fact]
		public void ASurrenderWithoutStarsCostsThePenaltyAndReachesTheDefenderAsAWonDefenceOnItsNextStart()
		{
			string defenderPath = FightAnotherPlayersBase();
			// Half of the gold storage's loot, no building destroyed, then the player surrenders.
			Damage(Get<EntityService>().GetFirstEntityID(EntityType.GoldStorage), 0.5f);
			int looted = Get<BattleModel>().EarnedResources[CurrencyType.Gold];
			Get<EndBattleSignal>().Dispatch();
			Assert.False(Get<BattleModel>().Victory);
			Assert.Equal(-15, Get<BattleModel>().EarnedCups);
			// The result waits for the home site, where the network updates again every UpdateInterval.
			Main.injectionBinder.GetInstance<LoadHomeSiteSignal>().Dispatch();
			player.Frames(40, 1f);

			StartInstall(defenderPath, player.Server);
			var logs = Main.injectionBinder.GetInstance<jalnemex.strategy.battleLog.BattleLogSetModel>();
			var gold = Main.injectionBinder.GetInstance<CurrencySetModel>().GetCurrencyInstanceByType(CurrencyType.Gold);
			int goldBefore = gold.Amount;
			// The start asks for the raids with its first update; the regained focus applies them.
			player.Frames(40, 1f);
			UnityEngine.EngineLoop.SendApplicationFocus(false);
			UnityEngine.EngineLoop.SendApplicationFocus(true);

			var raid = logs.DefenseLogs.Last();
			Assert.True(raid.Victory);
			Assert.Equal(15, raid.LootTrophies);
			Assert.Equal(0f, raid.Damage);
			Assert.Equal(15, Main.injectionBinder.GetInstance<jalnemex.strategy.player.PlayerModel>().League.Trophies);
			Assert.Equal(1, Main.injectionBinder.GetInstance<jalnemex.strategy.StatisticsModel>().DefencesWon);
			Assert.InRange(goldBefore - gold.Amount, looted - 1, looted + 1);
			Assert.NotNull(Main.injectionBinder.GetInstance<EnemyRaidModel>().DefencesHappened.Single());
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		private UnityEngine.Transform HomeScreen(string path) => ((UnityEngine.GameObject)((MVCSContext)player.ContextOf("HomeSite")).contextView).transform.Find("UI/SafeArea/" + path);

		private void Press(UnityEngine.Transform button)
		{
			button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
		}

		[Fact]
		public void TheBattleSelectionListsTheSinglePlayerLevelsAndTheAttackButtonStartsThePickedOne()
		{
			StartInstall(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			((MVCSContext)player.ContextOf("HomeSite")).injectionBinder.GetInstance<UIControllerNew>().Show(UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			var levels = HomeScreen("BattleSelection/SinglePlayerView/Levels");
			var cells = levels.GetComponentsInChildren<jalnemex.strategy.scene.userInterface.BattleSelectionLevel>();
			Assert.Equal(3, cells.Length);
			// With no shield the match's shield cost is hidden with its panel.
			var shieldCost = HomeScreen("BattleSelection/MultiplayerView/shieldPanel/shieldCost");
			Assert.Equal("-0h", shieldCost.GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.False(shieldCost.gameObject.activeInHierarchy);
			// The last unlocked level, the first, is selected: its attack button shows; a locked level can't be picked.
			Assert.True(cells[0].transform.Find("AttackButton").gameObject.activeSelf);
			Assert.True(cells[1].transform.Find("SelectionLocked").gameObject.activeSelf);
			Press(cells[1].transform);
			Assert.False(cells[0].transform.Find("AttackButton").gameObject.activeSelf || cells[1].transform.Find("AttackButton").gameObject.activeSelf);
			Press(cells[0].transform);
			Assert.Equal(1, Main.injectionBinder.GetInstance<SinglePlayerBattleSetModel>().SelectedLevelID);

			Press(cells[0].transform.Find("AttackButton"));
			player.Frames(100);
			site = (MVCSContext)player.ContextOf("SinglePlayerBattleSite");
			Assert.NotNull(site);
			Assert.Equal(new[] { 1, 2 }, Get<EntitySetModel>().EntityInstances.Keys);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>Taps the battle ground at the tile: a finger down in one frame, up at the same screen point in the next.</summary>
		private void Tap(Coordinate at)
		{
			var camera = ((UnityEngine.GameObject)site.contextView).GetComponentInChildren<jalnemex.strategy.scene.site.SiteView>()._camera;
			var viewport = camera.WorldToViewportPoint(Get<jalnemex.strategy.scene.map.MapService>().GetPosition(at));
			var point = new UnityEngine.Vector2(viewport.x * UnityEngine.Screen.width, viewport.y * UnityEngine.Screen.height);
			UnityEngine.Input.Touch(new UnityEngine.Touch { position = point, phase = UnityEngine.TouchPhase.Began });
			player.Frames(1);
			UnityEngine.Input.Touch(new UnityEngine.Touch { position = point, phase = UnityEngine.TouchPhase.Ended });
			player.Frames(2);
		}

		private int Gunners(MVCSContext context)
		{
			var units = new List<jalnemex.strategy.army.UnitRuntimeData>();
			context.injectionBinder.GetInstance<UnitService>().GetUnitsByType(EntityType.Gunner, units);
			return units.Count;
		}

		[Fact]
		public void ATroopPickedFromTheTroopBarIsDroppedByATapOutsideTheRedAndTheEndScreenBringsTheLootHomeWithoutIt()
		{
			StartInstall(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			var home = (MVCSContext)player.ContextOf("HomeSite");
			// Two gunners trained at home.
			var typeData = new jalnemex.strategy.army.UnitTypeData { EntityType = EntityType.Gunner, Level = 0 };
			home.injectionBinder.GetInstance<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitTypeData>>().Add(typeData);
			for (int i = 0; i < 2; i++)
			{
				home.injectionBinder.GetInstance<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitRuntimeData>>().Add(new jalnemex.strategy.army.UnitRuntimeData { EntityId = home.injectionBinder.GetInstance<UnitService>().GetModelByEntityType(EntityType.Gunner).ID, MutableEntityID = typeData.ID, UnitType = jalnemex.strategy.army.UnitType.PeacefulAtHome });
			}
			// The home site saves its data every second.
			player.Frames(40);
			var gold = Main.injectionBinder.GetInstance<CurrencySetModel>().GetCurrencyInstanceByType(CurrencyType.Gold);
			int goldBefore = gold.Amount;
			home.injectionBinder.GetInstance<UIControllerNew>().Show(UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			Press(HomeScreen("BattleSelection/SinglePlayerView/Levels").GetComponentInChildren<jalnemex.strategy.scene.userInterface.BattleSelectionLevel>().transform.Find("AttackButton"));
			player.Frames(100);
			site = (MVCSContext)player.ContextOf("SinglePlayerBattleSite");
			var screen = ((UnityEngine.GameObject)site.contextView).transform.Find("UI/SafeArea/SinglePlayerBattle");

			// The troop bar shows the gunners; its panel picks them.
			var panel = screen.Find("BattleUnits/Content/UnitPanel1");
			Assert.Equal("x2", panel.Find("_countText").GetComponent<TMPro.TextMeshProUGUI>().text);
			Get<Selection>().SelectedUnit = 0;
			Press(panel.Find("_button"));
			Assert.Equal(typeData.ID, Get<Selection>().SelectedUnit);
			// A tap on the headquarters' tile is in the red: nothing spawns; one outside drops a gunner.
			Tap(new Coordinate(10, 10));
			Assert.Equal(BattleSiteStateType.Preparation, Get<BattleSiteStateModel>().State);
			Tap(new Coordinate(1, 1));
			Assert.Equal(BattleSiteStateType.Battle, Get<BattleSiteStateModel>().State);
			Assert.Equal("x1", panel.Find("_countText").GetComponent<TMPro.TextMeshProUGUI>().text);

			// The gold storage's loot counts up on the player's own gold.
			Damage(2, 1f);
			player.Frames(15, 0.1f);
			Assert.Equal((goldBefore + 500).ToString(), screen.Find("BattleCurrencyPanel/Gold/Amount").GetComponent<TMPro.TextMeshProUGUI>().text.Replace(" ", ""));
			Damage(1, 1f);
			TickUntil(() => Get<BattleSiteStateModel>().State == BattleSiteStateType.BattleEnd);
			Assert.Equal(500, Get<BattleModel>().EarnedResources[CurrencyType.Gold]);
			Assert.Equal(BattleSiteStateType.BattleEnd, Get<BattleSiteStateModel>().State);
			player.Frames(2);
			var end = ((UnityEngine.GameObject)site.contextView).transform.Find("UI/SafeArea/BattleEnd");
			Press(end.Find("ReturnButton"));
			player.Frames(200);

			home = (MVCSContext)player.ContextOf("HomeSite");
			Assert.NotNull(home);
			Assert.Equal(goldBefore + 500, gold.Amount);
			Assert.Equal(1, Gunners(home));
			// Every building fell, the headquarters too: the level's cell shows five stars.
			home.injectionBinder.GetInstance<UIControllerNew>().Show(UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			var stars = HomeScreen("BattleSelection/SinglePlayerView/Levels").GetComponentInChildren<jalnemex.strategy.scene.userInterface.BattleSelectionLevel>().transform.Find("Stars");
			Assert.Equal(5, stars.Cast<UnityEngine.Transform>().Count(star => star.Find("Filled").gameObject.activeSelf));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void TheBattleLogKeepsTheLastTenDefencesAndReadsThemBack()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			player = new GamePlayer(printed.Add);
			player.Run(300);
			var main = (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;
			var logs = main.injectionBinder.GetInstance<BattleLogSetModel>();
			// As InitializeBattleLogSetModelCommand leaves them from no saved logs.
			logs.AttackLogs = new List<LogMutableModel>();
			logs.DefenseLogs = new List<LogMutableModel>();

			for (int i = 1; i <= 11; i++)
			{
				main.injectionBinder.GetInstance<CreateDefenceLogSignal>().Dispatch(new LogMutableModel("Raider" + i, " ", 1, 100, -5, i % 2 == 0, i % 4, 0.25f, false, DateTime.UtcNow,
					new Dictionary<EntityType, LogTroopModel>(), new Dictionary<CurrencyType, int> { { CurrencyType.Gold, 10 * i } }));
			}
			main.injectionBinder.GetInstance<BattleLogAddSignal>().Dispatch(11);
			Assert.Equal(10, logs.DefenseLogs.Count);
			Assert.Equal("Raider2", logs.DefenseLogs[0].EnemyName);

			logs.DefenseLogs = null;
			logs.LogsNew = 0;
			var initialize = new InitializeBattleLogSetModelCommand();
			main.injectionBinder.injector.Inject(initialize);
			initialize.Execute();
			main.injectionBinder.GetInstance<BattleLogLoadSignal>().Dispatch();

			Assert.Equal(11, logs.LogsNew);
			Assert.Equal(10, logs.DefenseLogs.Count);
			Assert.Equal("Raider11", logs.DefenseLogs[9].EnemyName);
			Assert.Equal(110, logs.DefenseLogs[9].LootResources[CurrencyType.Gold]);
			Assert.Equal(3, logs.DefenseLogs[9].Stars);
			Assert.Empty(logs.AttackLogs);
		}

		// --- The battle log's screen ---
		[Fact]
		public void TheBattleLogWithADefenceShowsItsPlateAndNoEmptyLogText()
		{
			StartInstall(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			Main.injectionBinder.GetInstance<CreateDefenceLogSignal>().Dispatch(new LogMutableModel("Raider", " ", 1, 100, -5, true, 2, 0.25f, false, DateTime.UtcNow,
				new Dictionary<EntityType, LogTroopModel>(), new Dictionary<CurrencyType, int> { { CurrencyType.Gold, 10 } }));

			var ui = ((UnityEngine.GameObject)((MVCSContext)player.ContextOf("HomeSite")).contextView).transform.Find("UI/SafeArea");
			ui.Find("Home/LogButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);

			var log = ui.Find("BattleLog");
			Assert.Equal(1, log.Find("LogContainer").childCount);
			Assert.False(log.GetComponent<BattleLogView>().NoLogDescription.gameObject.activeInHierarchy);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
	}
}
