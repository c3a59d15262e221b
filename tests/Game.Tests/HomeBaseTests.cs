/*
 * Each test starts a GamePlayer on its own temporary persistent folder, takes the HomeSite
 * context, and resolves models, services and signals from that context's injection binder to act
 * on the default base. The tests then check currencies, entities, contracts, collectors, boosts
 * and UI state. Input arrives in three ways: signals are dispatched directly, UI buttons found by
 * hierarchy path are clicked, or touches are fed through Input.Touch while player.Frames steps the
 * game. Screen points for touches are computed from map tiles through the site camera. The game's
 * printed lines and script failures go into one list, which each test checks at its end with
 * AssertNoFailures. LoadBase must run before any other helper, because Get, Amount and Entity read
 * the context it sets; the save test calls it twice on the same folder and server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the printed list and the fields below start
	/// fresh every time.
	/// </summary>
	public class HomeBaseTests
	{
		private readonly ITestOutputHelper output;
		/// <summary>
		/// Holds every line the game prints through the player's callback, plus each script
		/// failure's text; AssertNoFailures scans it.
		/// </summary>
		private readonly List<string> printed = new List<string>();
		/// <summary>
		/// Set by LoadBase and assigned again after a scene change; Get resolves everything from
		/// this context's binder, so it must point at the live home site.
		/// </summary>
		private HomeSiteContext context;
		private GamePlayer player;

		public HomeBaseTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>
		/// Starts the game on the given persistent folder (a fresh one when null) and game server (a new
		/// one when null); once connected, the home site's start loads the base.
		/// </summary>
		private string LoadBase(string persistentPath = null, GameServerStandIn.GameServer server = null)
		{
			// A GUID in N format gives each run its own folder name, so tests do not share saved
			// files.
			persistentPath = persistentPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			// Set before the player is created, so a second LoadBase with the same path and server
			// finds what the first run saved, as the save test checks.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistentPath);
			player = new GamePlayer(printed.Add, server);
			// Each call adds one more handler to the static event, and every script failure's text
			// lands in printed, where AssertNoFailures catches it.
			EngineLoop.ScriptFailed += e => printed.Add(e.ToString());
			// The context is cast only after Run returns, so the HomeSite context must exist by
			// then; the cast throws if it is another context type.
			player.Run(300);
			context = (HomeSiteContext)player.ContextOf("HomeSite");
			return persistentPath;
		}

		/// <summary>
		/// Resolves a binding of type T from the current context; calling it before LoadBase fails
		/// because context is still null.
		/// </summary>
		private T Get<T>() { return (T)context.injectionBinder.GetInstance(typeof(T)); }

		private int Amount(CurrencyType type) { return Get<CurrencySetModel>().CurrencyInstances[type].Amount; }

		private EntityMutableModel Entity(int id) { return Get<EntitySetModel>().EntityInstances[id]; }

		/// <summary>
		/// Turns a method that fills a caller-owned list into one that returns the list, so a
		/// method group such as GetBuildingContracts, or a lambda that passes an entity ID, can go
		/// straight into Assert.Single or Assert.Empty.
		/// </summary>
		private List<Contract> Contracts(Action<List<Contract>> fill) { var list = new List<Contract>(); fill(list); return list; }

		private void AssertNoFailures()
		{
			foreach (var line in printed) output.WriteLine(line);
			// A test fails when any collected line starts with "script failed" or contains
			// "Exception"; the lines are written to the test output first, so they show up either
			// way.
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed") || line.Contains("Exception"));
		}

		/// <summary>The screen point of a map tile's centre (coordinates, footprint size), through the site camera.</summary>
		private Vector2 ScreenPoint(Vector2 coordinates, int size = 1, MVCSContext site = null)
		{
			site = site ?? context;
			// The camera is looked up by the child name Camera under the site's context view, so
			// this works for any site built that way.
			var camera = ((GameObject)site.contextView).transform.Find("Camera").GetComponent<Camera>();
			// The map service gives the world centre of the footprint, and WorldToViewportPoint
			// maps it to 0..1 across the view.
			var viewport = camera.WorldToViewportPoint(site.injectionBinder.GetInstance<MapService>().GetCenterPosition(coordinates, size));
			// Scaling by the screen size gives pixels: viewport (0.25, 0.5) on an 800 by 600
			// screen is (200, 300).
			return new Vector2(viewport.x * Screen.width, viewport.y * Screen.height);
		}

		/// <summary>
		/// Uses both the entity's coordinates and its view size, so the tap lands on the centre of
		/// the building's whole footprint.
		/// </summary>
		private Vector2 ScreenPointOf(int entityID) { return ScreenPoint(Entity(entityID).Coordinates, Get<EntityService>().GetViewSize(entityID)); }

		/// <summary>A finger down at a screen point in one frame and up in the next, read by the scene's touch handler.</summary>
		private void Tap(Vector2 point)
		{
			// Each touch set here is read during the frame that follows, so Began and Ended get
			// one frame each.
			Input.Touch(new Touch { position = point, phase = TouchPhase.Began });
			player.Frames(1);
			Input.Touch(new Touch { position = point, phase = TouchPhase.Ended });
			player.Frames(1);
		}

		[Fact]
		public void TheBaseLoadsTheDefaultLayoutWithItsMapCollectorsStoragesAndViews()
		{
			LoadBase();

			var entities = Get<EntitySetModel>().EntityInstances;
			Assert.Equal(10, entities.Count);
			Assert.Equal(EntityType.Headquarters, entities[1].Type);
			Assert.Equal(new Vector2(18, 18), entities[1].Coordinates);
			var map = Get<MapModel>();
			Assert.Equal(40, map.ColumnCount);
			Assert.Equal(40, map.RowCount);
			Assert.True(Get<jalnemex.strategy.scene.camera.CameraModel>().IsCameraInitialized);
			// Entities 3 and 5 have collector models; entity 4, the gold storage, has none, so
			// GetCollectorModel returns null for it.
			Assert.NotNull(Get<CollectorService>().GetCollectorModel(3));
			Assert.NotNull(Get<CollectorService>().GetCollectorModel(5));
			Assert.Null(Get<CollectorService>().GetCollectorModel(4));
			Assert.True(Get<StorageSetModel>().ContainsEntityID(4));
			// The headquarters holds 1000 and the level-0 gold storage 1500, 2500 in all; the
			// upgrade tests see the storage's share become 3000.
			Assert.Equal(1000 + 1500, Get<StorageSetModel>().GetCombinedCapacity(CurrencyType.Gold));
			// The gold is divided between the headquarters and the gold storage.
			var goldStorages = Get<StorageSetModel>().Instances.FindAll(x => x.CurrencyType == CurrencyType.Gold);
			Assert.Equal(2, goldStorages.Count);
			// The two shares add up to the starting 1000 gold; precision 1 compares to one decimal
			// place, so float rounding in the split does not fail the test.
			Assert.Equal(1000f, goldStorages[0].Amount + goldStorages[1].Amount, 1);
			// One building view per entity, ten in all.
			Assert.Equal(10, Get<jalnemex.strategy.buildings.BuildingViewController>().BuildingViews.Count());
			AssertNoFailures();
		}

		[Fact]
		public void ATapOnABuildingOpensItsMenuAndATapOnTheGroundClosesIt()
		{
			LoadBase();

			// Thirty frames after the tap let the menu finish appearing before its alpha and texts
			// are read.
			Tap(ScreenPointOf(4));
			player.Frames(30);

			var menu = ((GameObject)context.contextView).transform.Find("UI/SafeArea/EntityMenu");
			Assert.Equal(4, Get<EntitySetModel>().SelectedEntityID);
			Assert.True(menu.gameObject.activeSelf);
			Assert.StartsWith("Gold Storage", menu.Find("entityNameText").GetComponent<TMPro.TextMeshProUGUI>().text);
			// Alpha 1 on the button group means the menu is fully shown; after a tap on the ground
			// it must drop to 0.
			Assert.Equal(1f, menu.Find("_buttonGroup").GetComponent<CanvasGroup>().alpha);

			// Tile (30, 30) is empty ground in the default layout; the move test also relies on it
			// being free.
			Tap(ScreenPoint(new Vector2(30, 30)));
			player.Frames(30);

			Assert.False(Get<EntityService>().IsAnySelected());
			Assert.Equal(0f, menu.Find("_buttonGroup").GetComponent<CanvasGroup>().alpha);

			// With a wall's row selected by its menu, the tap on the ground closes the menu too; the wall, deselected
			// before its row, then shows its own menu, as does the storage deselected before the next row.
			var buttons = menu.Find("_buttonContainer");
			// Wall 8, then the ground, then wall 8 again: the second wall tap reopens the menu the
			// ground tap closed, so the row button clicked next acts on the wall.
			foreach (var point in new[] { ScreenPointOf(8), ScreenPoint(new Vector2(30, 30)), ScreenPointOf(8) })
			{
				Tap(point);
				player.Frames(30);
			}
			// Child 1 of the button container is the wall's "Select row" button; clicking it
			// selects walls 8, 9 and 10 together.
			buttons.GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(new[] { 8, 9, 10 }, Get<EntityService>().GetSelectedEntityIDs());
			Tap(ScreenPoint(new Vector2(30, 30)));
			player.Frames(30);
			Assert.False(Get<EntityService>().IsAnySelected());
			Assert.Equal(0f, menu.Find("_buttonGroup").GetComponent<CanvasGroup>().alpha);
			// Once the row is cleared, a fresh tap on the wall must show its menu again with the
			// row button active and labelled.
			Tap(ScreenPointOf(8));
			player.Frames(30);
			Assert.Equal((true, "Select row"), (buttons.GetChild(1).gameObject.activeSelf, buttons.GetChild(1).Find("ActionText").GetComponent<TMPro.TextMeshProUGUI>().text));

			// Storage, wall, row, then storage again: the storage tapped while the row is selected
			// must show its own menu, with child 1 now its upgrade button priced 300, the water
			// that the upgrade tests see paid.
			Tap(ScreenPointOf(4));
			player.Frames(30);
			Tap(ScreenPointOf(8));
			player.Frames(30);
			buttons.GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Tap(ScreenPointOf(4));
			player.Frames(30);
			Assert.StartsWith("Gold Storage", menu.Find("entityNameText").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal("300", buttons.GetChild(1).Find("_upgradeButtonText").GetComponent<TMPro.TextMeshProUGUI>().text);

			// A tap on the ground while the menu still fades out to switch to the wall leaves the wall's menu, tapped
			// again, answering its buttons.
			foreach (var point in new[] { ScreenPointOf(8), ScreenPoint(new Vector2(30, 30)), ScreenPointOf(8) })
			{
				Tap(point);
			}
			player.Frames(30);
			// After the interrupted fade, the row button must still select 8, 9 and 10.
			buttons.GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(new[] { 8, 9, 10 }, Get<EntityService>().GetSelectedEntityIDs());
			AssertNoFailures();
		}

		[Fact]
		public void TwoFingersPanTheCameraAndTheFingerLeftDownDragsItOn()
		{
			LoadBase();
			var camera = ((GameObject)context.contextView).transform.Find("Camera").GetComponent<Camera>();
			// Positions are rounded to whole pixels, so the points fed as touches are the same
			// ones mapped back through the camera.
			Func<Vector2, Vector2> round = point => new Vector2(Mathf.Round(point.x), Mathf.Round(point.y));
			// Tiles (18, 20) and (22, 20) give two finger points four tiles apart; shift moves
			// both 40 pixels down the screen.
			Vector2 first = round(ScreenPoint(new Vector2(18, 20))), second = round(ScreenPoint(new Vector2(22, 20))), shift = new Vector2(0, -40);
			Input.Touch(new Touch { fingerId = 0, position = first, phase = TouchPhase.Began });
			player.Frames(1);
			// The world point under the second finger, read before that finger touches down, is
			// what the pan must keep under it.
			Vector3 grabbed = camera.ScreenToWorldPoint(second);
			Input.Touch(new Touch { fingerId = 0, position = first, phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = second, phase = TouchPhase.Began });
			player.Frames(1);
			Input.Touch(new Touch { fingerId = 0, position = first + shift, phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = second + shift, phase = TouchPhase.Moved });
			player.Frames(1);
			// After both fingers move by the same shift, the grabbed point must sit under the
			// moved second finger within 0.01 world units.
			Assert.True((grabbed - camera.ScreenToWorldPoint(second + shift)).magnitude < 0.01f);

			// The first finger lifts; the second drags on, keeping the map's point that it grabbed.
			Input.Touch(new Touch { fingerId = 0, position = first + shift, phase = TouchPhase.Ended }, new Touch { fingerId = 1, position = second + shift, phase = TouchPhase.Moved });
			player.Frames(1);
			// Finger 1 alone moves another 40 pixels; the check below needs the same grabbed point
			// under it, so the one-finger drag must carry on from the two-finger pan without a
			// jump.
			Input.Touch(new Touch { fingerId = 1, position = second + 2 * shift, phase = TouchPhase.Moved });
			player.Frames(1);
			Input.Touch(new Touch { fingerId = 1, position = second + 2 * shift, phase = TouchPhase.Ended });
			player.Frames(1);
			Assert.True((grabbed - camera.ScreenToWorldPoint(second + 2 * shift)).magnitude < 0.01f);
			AssertNoFailures();
		}

		[Fact]
		public void AfterASinglePlayerBattleATapOnTheGroundStillClosesTheEntityMenu()
		{
			LoadBase();
			// Looks up a scene's UI/SafeArea through the player rather than the current context,
			// so it works for the battle site too.
			Func<string, Transform> screens = scene => ((GameObject)player.ContextOf(scene).GetContextView()).transform.Find("UI/SafeArea");
			// The menu is opened at home and closed by a tap on the ground before the battle.
			Tap(ScreenPointOf(4));
			player.Frames(30);
			Assert.Equal(1f, screens("HomeSite").Find("EntityMenu/_buttonGroup").GetComponent<CanvasGroup>().alpha);
			Tap(ScreenPoint(new Vector2(30, 30)));
			player.Frames(30);
			// A gunner trained at home attacks the first level: dropped outside the red, it starts the battle, whose surrender's end returns home.
			var gunner = new jalnemex.strategy.army.UnitTypeData { EntityType = EntityType.Gunner, Level = 0 };
			// The type record is added first and gunner.ID is read only afterwards, for the
			// runtime record's MutableEntityID.
			Get<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitTypeData>>().Add(gunner);
			Get<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitRuntimeData>>().Add(new jalnemex.strategy.army.UnitRuntimeData { EntityId = Get<UnitService>().GetModelByEntityType(EntityType.Gunner).ID, MutableEntityID = gunner.ID, UnitType = jalnemex.strategy.army.UnitType.PeacefulAtHome });
			Get<jalnemex.strategy.scene.userInterface.UIControllerNew>().Show(jalnemex.strategy.scene.userInterface.UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			// Each press first checks that the button is active in the hierarchy, then clicks it
			// and runs 100 frames before the next step.
			Action<Transform> press = button => { Assert.True(button.gameObject.activeInHierarchy); button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); player.Frames(100); };
			press(screens("HomeSite").Find("BattleSelection/SinglePlayerView/Levels").GetComponentInChildren<jalnemex.strategy.scene.userInterface.BattleSelectionLevel>().transform.Find("AttackButton"));
			press(screens("SinglePlayerBattleSite").Find("SinglePlayerBattle/BattleUnits/Content/UnitPanel1/_button"));
			// Tile (1, 1) is mapped through the battle site's context, whose own camera and map
			// service give the screen point.
			Tap(ScreenPoint(new Vector2(1, 1), 1, (MVCSContext)player.ContextOf("SinglePlayerBattleSite")));
			press(screens("SinglePlayerBattleSite").Find("SinglePlayerBattle/EndBattleButton"));
			press(screens("SinglePlayerBattleSite").Find("Surrender/_okayButton"));
			press(screens("SinglePlayerBattleSite").Find("BattleEnd/ReturnButton"));
			// The home site is fetched again after the return, because Get and ScreenPointOf read
			// context.
			context = (HomeSiteContext)player.ContextOf("HomeSite");

			Tap(ScreenPointOf(4));
			player.Frames(30);
			var menu = screens("HomeSite").Find("EntityMenu/_buttonGroup").GetComponent<CanvasGroup>();
			Assert.Equal(4, Get<EntitySetModel>().SelectedEntityID);
			Assert.Equal(1f, menu.alpha);
			Tap(ScreenPoint(new Vector2(30, 30)));
			player.Frames(30);
			Assert.False(Get<EntityService>().IsAnySelected());
			Assert.Equal(0f, menu.alpha);
			AssertNoFailures();
		}

		[Fact]
		public void APurchaseConfirmedOnThePlacementCanvasOpensTheNewBuildingsMenu()
		{
			LoadBase();
			var root = ((GameObject)context.contextView).transform;

			// The home screen's shop, its resources, the gold mine's card; then the placement's confirm.
			root.Find("UI/SafeArea/Home/shopButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
			root.Find("UI/SafeArea/ShopMenu/ResourcesButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
			// Child 1 of the resource cards is the gold mine; clicking it begins a placement whose
			// canvas carries the confirm button.
			root.Find("UI/SafeArea/ShopResource/buttonContainer").GetChild(1).Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			root.GetComponentInChildren<jalnemex.strategy.scene.site.EntityPlacementCanvasView>().transform.Find("_confirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(30);

			// After confirm, the new building is still the selected one, now in the Building
			// state, and its menu is open.
			Assert.Equal(EntityStateType.Building, Get<EntityService>().GetSelectedInstance().EntityState);
			var menu = root.Find("UI/SafeArea/EntityMenu");
			Assert.StartsWith("Gold Mine", menu.Find("entityNameText").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal(1f, menu.Find("_buttonGroup").GetComponent<CanvasGroup>().alpha);
			AssertNoFailures();
		}

		[Fact]
		public void APointerClickOnTheHomeScreenSelectsTheBuildingUnderItAndAClickOnTheGroundClearsIt()
		{
			LoadBase();
			var mouse = ((GameObject)context.contextView).transform.Find("UI/SafeArea/Home").GetComponentInChildren<jalnemex.strategy.scene.userInterface.MouseHandler>();
			Action<Vector2> click = point =>
			{
				// The event is built without an event system, with position and press position at
				// the same point, so the pointer does not move between down and up.
				var pointer = new UnityEngine.EventSystems.PointerEventData(null) { position = point, pressPosition = point };
				mouse.OnPointerDown(pointer);
				mouse.OnPointerUp(pointer);
			};

			click(ScreenPointOf(4));
			// Selection is checked with no frame in between, so it must happen within the pointer
			// calls themselves.
			Assert.Equal(4, Get<EntitySetModel>().SelectedEntityID);

			click(ScreenPoint(new Vector2(30, 30)));
			Assert.False(Get<EntityService>().IsAnySelected());
			AssertNoFailures();
		}

		[Fact]
		public void ANewBuildingIsBoughtPlacedAndBuiltByABuilder()
		{
			LoadBase();

			Get<BeginEntityPurchaseSignal>().Dispatch(EntityType.GoldMine);
			var mine = Get<EntityService>().GetSelectedInstance();
			Assert.Equal(EntityType.GoldMine, mine.Type);
			// A begun purchase adds a selected instance flagged as being built before anything is
			// paid; the water leaves only on confirm.
			Assert.True(mine.IsBeingBuilt);
			Get<ConfirmSelectedEntityPurchaseSignal>().Dispatch();

			// The gold mine costs 150 water, taken from the starting 1000.
			Assert.Equal(1000 - 150, Amount(CurrencyType.Water));
			Assert.Equal(EntityStateType.Building, mine.EntityState);
			Assert.False(mine.IsBeingBuilt);
			var contract = Assert.Single(Contracts(Get<ContractService>().GetBuildingContracts));
			Assert.Equal(mine.ID, contract.EntityId);
			// The single contract takes the one free builder, so none remain until it ends.
			Assert.Equal(0, Get<BuilderService>().GetFreeBuilderCount());

			// Finishing now ends the contract: the mine stands idle and the builder is free again.
			Get<EntityFinishNowPuchaseConfirmedSignal>().Dispatch(mine.ID);
			Assert.Equal(EntityStateType.Idle, mine.EntityState);
			Assert.Equal(1, Get<BuilderService>().GetFreeBuilderCount());
			AssertNoFailures();
		}

		[Fact]
		public void TheArmysBuildingsAreBoughtAndBuiltFromTheShopAndTrainTroops()
		{
			LoadBase();
			foreach (var type in new[] { EntityType.ArmyCamp, EntityType.TrainingCenter, EntityType.ArmyLaboratory })
			{
				Get<BeginEntityPurchaseSignal>().Dispatch(type);
				var building = Get<EntityService>().GetSelectedInstance();
				Get<ConfirmSelectedEntityPurchaseSignal>().Dispatch();
				Get<EntityFinishNowPuchaseConfirmedSignal>().Dispatch(building.ID);
				// Each building, finished at once, stands idle at level 0.
				Assert.Equal((type, 0, EntityStateType.Idle), (building.Type, building.Level, building.EntityState));
			}
			// Camp, training center and laboratory cost 200, 200 and 300 gold: 1000 - 700 leaves
			// 300.
			Assert.Equal(1000 - 200 - 200 - 300, Amount(CurrencyType.Gold));

			// The built training center unlocks the gunner, trained at level 0 into the camp.
			var gunner = Get<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.army.UnitTypeData, EntityType>>().GetByOwner(EntityType.Gunner);
			Get<ArmyUnitPurchaseRequestSignal>().Dispatch(new List<int> { gunner.ID });
			Get<jalnemex.strategy.entity.trainingCenter.ConfirmFinishNowTrainTroopsSignal>().Dispatch();
			// Housing space drops from 10 to 9 for the one gunner trained into the camp.
			Assert.Equal(10 - 1, Get<UnitService>().GetAvailableHousingSpace());
			AssertNoFailures();
		}

		[Fact]
		public void ABuildingUpgradesForItsPrice()
		{
			LoadBase();

			Get<SelectEntitySignal>().Dispatch(4);
			// Upgrading entity 4 costs 300 water and starts a timed upgrade contract.
			Get<ConfirmSelectedEntityUpgradePurchaseSignal>().Dispatch();

			Assert.Equal(1000 - 300, Amount(CurrencyType.Water));
			Assert.Equal(EntityStateType.Upgrading, Entity(4).EntityState);
			Assert.Single(Contracts(Get<ContractService>().GetUpgradeContracts));

			// A speed-up buys the minute left for special currency and ends the upgrade at once.
			Get<jalnemex.strategy.entity.builder.SpeedupEntityContractSignal>().Dispatch(4);
			// Rubies start at 100; any speed-up cost leaves fewer.
			Assert.True(Amount(CurrencyType.Ruby) < 100);
			Assert.Equal(1, Entity(4).Level);
			Assert.Equal(EntityStateType.Idle, Entity(4).EntityState);
			// Gold capacity now counts the storage at level 1: 1000 plus 3000.
			Assert.Equal(1000 + 3000, Get<StorageSetModel>().GetCombinedCapacity(CurrencyType.Gold));
			AssertNoFailures();
		}

		[Fact]
		public void ASelectedBuildingIsUpgradedInstantlyForRubies()
		{
			LoadBase();

			Get<SelectEntitySignal>().Dispatch(4);
			// The instant upgrade pays in rubies only: water, contracts and the free builder are
			// left untouched.
			Get<RequestSelectedEntityInstantUpgradePurchaseSignal>().Dispatch();

			Assert.Equal(1, Entity(4).Level);
			Assert.Equal(EntityStateType.Idle, Entity(4).EntityState);
			Assert.True(Amount(CurrencyType.Ruby) < 100);
			Assert.Equal(1000, Amount(CurrencyType.Water));
			Assert.Empty(Contracts(Get<ContractService>().GetUpgradeContracts));
			Assert.Equal(1, Get<BuilderService>().GetFreeBuilderCount());
			Assert.Equal(1000 + 3000, Get<StorageSetModel>().GetCombinedCapacity(CurrencyType.Gold));

			// Level 1 is the cap that the headquarters' level 0 sets: nothing more is bought.
			var rubies = Amount(CurrencyType.Ruby);
			// A second request at the cap must change neither the level nor the rubies.
			Get<RequestSelectedEntityInstantUpgradePurchaseSignal>().Dispatch();
			Assert.Equal(1, Entity(4).Level);
			Assert.Equal(rubies, Amount(CurrencyType.Ruby));
			AssertNoFailures();
		}

		[Fact]
		public void TheScenesSecondsFinishAContractAndShowAFilledCollectorsBubble()
		{
			LoadBase();
			Get<BeginEntityPurchaseSignal>().Dispatch(EntityType.GoldMine);
			var mine = Get<EntityService>().GetSelectedInstance();
			Get<ConfirmSelectedEntityPurchaseSignal>().Dispatch();
			var contract = Assert.Single(Contracts(Get<ContractService>().GetBuildingContracts));
			var bubbles = ((GameObject)context.contextView).transform.Find("CollectorDialogSetView");
			int shown = bubbles.childCount;
			// An hour set back on collector 3 gives it production to show in its bubble once the
			// scene ticks.
			Get<CollectorService>().GetCollectorModel(3).CollectionTimestamp = DateTime.Now.AddHours(-1);

			// The contracts' clock passes the construction's end; the scene's SiteView ticks the seconds.
			Get<ContractService>().CheatTimeSpan = TimeSpan.FromSeconds(contract.Duration + 1);
			player.Frames(3, 1f);

			Assert.Equal(EntityStateType.Idle, mine.EntityState);
			// More children under the bubble set than before means at least one new bubble was
			// shown.
			Assert.True(bubbles.childCount > shown);
			AssertNoFailures();
		}

		[Fact]
		public void ACollectorHandsItsProductionToTheStorages()
		{
			LoadBase();
			var collector = Get<CollectorService>().GetCollectorModel(3);
			// One hour back, at 200 an hour at level 0, yields 200 gold to hand over.
			collector.CollectionTimestamp = DateTime.Now.AddHours(-1);
			Get<CollectorController>();

			Get<OffloadCollectorSignal>().Dispatch(3);

			// 200 an hour at level 0.
			Assert.Equal(1000 + 200, Amount(CurrencyType.Gold));
			// All 200 fit under the 2500 capacity, so nothing is left in the collector.
			Assert.Equal(0, collector.ProducedAmount);
			AssertNoFailures();
		}

		[Fact]
		public void ANewlyBuiltMineFillsAndIsCollected()
		{
			LoadBase();
			Get<BeginEntityPurchaseSignal>().Dispatch(EntityType.GoldMine);
			var mine = Get<EntityService>().GetSelectedInstance();
			Get<ConfirmSelectedEntityPurchaseSignal>().Dispatch();
			Get<EntityFinishNowPuchaseConfirmedSignal>().Dispatch(mine.ID);
			// The built mine has its own collector model, keyed by its entity ID.
			Get<CollectorService>().GetCollectorModel(mine.ID).CollectionTimestamp = DateTime.Now.AddHours(-1);

			Get<OffloadCollectorSignal>().Dispatch(mine.ID);

			// 200 an hour at level 0.
			Assert.Equal(1000 + 200, Amount(CurrencyType.Gold));
			AssertNoFailures();
		}

		[Fact]
		public void TheMenusCollectTakesTheSelectedCollectorAndCollectAllEveryCollectorOfItsCurrency()
		{
			LoadBase();
			var mine = Get<CollectorService>().GetCollectorModel(3);
			var pump = Get<CollectorService>().GetCollectorModel(5);
			mine.CollectionTimestamp = pump.CollectionTimestamp = DateTime.Now.AddHours(-1);
			int water = Amount(CurrencyType.Water);

			Get<SelectEntitySignal>().Dispatch(3);
			Get<jalnemex.strategy.scene.userInterface.PerformEntityMenuActionSignal>().Dispatch(jalnemex.strategy.scene.userInterface.EntityActionType.Collect);
			// Collect on the selected mine hands over its hour: 1000 + 200.
			Assert.Equal(1000 + 200, Amount(CurrencyType.Gold));

			// Set back another hour so the mine has a fresh 200 for collect all.
			mine.CollectionTimestamp = DateTime.Now.AddHours(-1);
			// Collect all for gold, started from entity 3, gathers the gold collectors; the water
			// pump keeps its production.
			Get<OffloadCollectorsSignal>().Dispatch(3, CurrencyType.Gold);

			Assert.Equal(1000 + 400, Amount(CurrencyType.Gold));
			// The pump makes water: it is left to fill.
			Assert.Equal(water, Amount(CurrencyType.Water));
			Assert.True(Get<CollectorService>().GetProducedAmount(pump).Amount > 0);
			AssertNoFailures();
		}

		[Fact]
		public void AnObstacleIsRemovedForItsPriceAndGivesItsAward()
		{
			LoadBase();

			Get<SelectEntitySignal>().Dispatch(7);
			// Removing obstacle 7 costs 100 gold and runs as a builder contract on that entity.
			Get<ConfirmSelectedObstacleRemovalPurchaseSignal>().Dispatch();

			Assert.Equal(1000 - 100, Amount(CurrencyType.Gold));
			Assert.Single(Contracts(list => Get<ContractService>().GetBuilderContractsForEntity(7, list)));

			// Finishing the removal now takes the obstacle away and gives its award.
			Get<EntityFinishNowPuchaseConfirmedSignal>().Dispatch(7);
			Assert.False(Get<EntitySetModel>().EntityInstances.ContainsKey(7));
			// The award is 3 rubies on top of the starting 100.
			Assert.Equal(100 + 3, Amount(CurrencyType.Ruby));
			AssertNoFailures();
		}

		[Fact]
		public void ABoostIsBoughtForOneBuildingOrAllOfItsType()
		{
			LoadBase();

			Get<SelectEntityForBoostSignal>().Dispatch(3);
			// Boosting collector 3 costs 10 of the starting 100 rubies.
			Get<ConfirmSelectedEntityBoostPurchaseSignal>().Dispatch();

			Assert.Equal(100 - 10, Amount(CurrencyType.Ruby));
			Assert.NotNull(Get<BoostService>().GetRecentBoostModelByID(3));

			// All water pumps (one here) are boosted together for their combined cost.
			Get<SelectEntitySignal>().Dispatch(5);
			Get<ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal>().Dispatch();
			// With one pump, the combined cost is 10, bringing the rubies to 80.
			Assert.Equal(100 - 10 - 10, Amount(CurrencyType.Ruby));
			Assert.NotNull(Get<BoostService>().GetRecentBoostModelByID(5));
			AssertNoFailures();
		}

		[Fact]
		public void TheGoldRushQuestIsDoneByTheDefaultBasesMineAndCollectedForItsReward()
		{
			LoadBase();
			// The first task of the Build & Upgrade category is already collectible with the
			// default base as loaded.
			var task = Assert.Single(Get<jalnemex.strategy.missions.Quests>().Categories["Build & Upgrade"][0].TasksCollectible);
			Assert.Equal("Gold rush", task.Name);

			// The missions screen's collect button collects the task.
			task.Collect();
			// The experience total is 25 after the collect.
			Assert.Equal(25, Get<jalnemex.strategy.experience.ExperienceSetModel>().Experience);
			AssertNoFailures();
		}

		[Fact]
		public void TheSavedBaseLoadsBackInTheNextRun()
		{
			var path = LoadBase();
			Get<BeginEntityPurchaseSignal>().Dispatch(EntityType.GoldMine);
			Get<ConfirmSelectedEntityPurchaseSignal>().Dispatch();
			Get<SelectEntityForBoostSignal>().Dispatch(5);
			Get<ConfirmSelectedEntityBoostPurchaseSignal>().Dispatch();
			Get<CollectorService>().GetCollectorModel(3).CollectionTimestamp = DateTime.Now.AddHours(-1);
			// Both saves are requested before the frames run; the storages' file is checked after
			// the reload.
			Get<FakeData>().SaveData();
			Get<SaveStorageSetModelSignal>().Dispatch();
			// The base lives on the server, to which the game sends its changes at its update interval.
			player.Frames(Get<jalnemex.strategy.config.Config>().Network.UpdateInterval * 30 + 2);

			// Same folder and same server: the reload reads what the first run left in both, with
			// a new player replacing the old one.
			LoadBase(path, player.Server);

			Assert.Equal(11, Get<EntitySetModel>().EntityInstances.Count);
			// The bought mine comes back as entity 11, after the ten default entities.
			Assert.Equal(EntityType.GoldMine, Entity(11).Type);
			Assert.Single(Contracts(Get<ContractService>().GetBuildingContracts));
			Assert.NotNull(Get<BoostService>().GetRecentBoostModelByID(5));
			// The hour set back on collector 3 reappears after the reload as 200 produced.
			Assert.Equal(200, Get<CollectorService>().GetCollectorModel(3).ProducedAmount);
			Assert.True(File.Exists(Path.Combine(path, "storages.jalnemex")));
			AssertNoFailures();
		}

		[Fact]
		public void APurchaseStaysWithinTheCountLimitAndACanceledOneTakesNothing()
		{
			LoadBase();

			Get<BeginEntityPurchaseSignal>().Dispatch(EntityType.GoldMine);
			var mine = Get<EntityService>().GetSelectedInstance();
			// Cancel removes the placed instance and leaves the 1000 water untouched.
			Get<CancelEntityPurchaseSignal>().Dispatch();
			Assert.False(Get<EntitySetModel>().EntityInstances.ContainsKey(mine.ID));
			Assert.Equal(1000, Amount(CurrencyType.Water));

			// One water storage stands already, and the headquarters' level 0 allows one.
			Get<BeginEntityPurchaseSignal>().Dispatch(EntityType.WaterStorage);
			// The count stays at ten, so no second water storage was added.
			Assert.Equal(10, Get<EntitySetModel>().EntityInstances.Count);
			AssertNoFailures();
		}

		[Fact]
		public void APurchaseCanceledOnThePlacementCanvasKeepsTheStoragesTheirCapacityAndTheUpgradePopup()
		{
			LoadBase();
			var root = ((GameObject)context.contextView).transform;
			int storages = Get<StorageSetModel>().Instances.Count;

			// The home screen's shop, its resources, the water pump's card; then the placement's cancel.
			root.Find("UI/SafeArea/Home/shopButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
			root.Find("UI/SafeArea/ShopMenu/ResourcesButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
			// Child 3 of the resource cards is the water pump, as the assert below checks.
			root.Find("UI/SafeArea/ShopResource/buttonContainer").GetChild(3).Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(EntityType.WaterPump, Get<EntityService>().GetSelectedInstance().Type);
			root.GetComponentInChildren<jalnemex.strategy.scene.site.EntityPlacementCanvasView>().transform.Find("_cancelButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);

			// The canceled pump must leave the storage list and the 2500 gold capacity as they
			// were.
			Assert.Equal(storages, Get<StorageSetModel>().Instances.Count);
			Assert.Equal(1000 + 1500, Get<StorageSetModel>().GetCombinedCapacity(CurrencyType.Gold));
			// The gold storage's menu opens its upgrade popup.
			Tap(ScreenPointOf(4));
			player.Frames(30);
			// Child 1 of the storage's menu buttons is its upgrade button; clicking it sets the
			// current popup.
			root.Find("UI/SafeArea/EntityMenu/_buttonContainer").GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
			Assert.Equal(jalnemex.strategy.scene.userInterface.UserInterfaceStateType.EntityUpgrade, Get<jalnemex.strategy.scene.userInterface.UIData>().CurrentPopup);
			AssertNoFailures();
		}

		[Fact]
		public void AMovedBuildingTakesItsNewPlaceOnlyOnFreeTiles()
		{
			LoadBase();

			Get<SelectEntitySignal>().Dispatch(4);
			// Tile (19, 19) is taken, so applying the move leaves storage 4 at (18, 24).
			Get<MoveSelectedEntitySignal>().Dispatch(new Vector2(19, 19));
			Get<ApplySelectedEntityViewRepositionSignal>().Dispatch();
			Assert.Equal(new Vector2(18, 24), Entity(4).Coordinates);

			Get<MoveSelectedEntitySignal>().Dispatch(new Vector2(30, 30));
			Get<ApplySelectedEntityViewRepositionSignal>().Dispatch();
			Assert.Equal(new Vector2(30, 30), Entity(4).Coordinates);
			// The mask is a flat array over the 40 by 40 map: tile (30, 30) is index 30 * 40 + 30
			// = 1230, and it now holds ID 4.
			Assert.Equal(4, Get<MapModel>().EntityMask[30 * 40 + 30]);
			AssertNoFailures();
		}

		[Fact]
		public void ACanceledUpgradeRefundsPartOfItsPrice()
		{
			LoadBase();
			Get<SelectEntitySignal>().Dispatch(4);
			Get<ConfirmSelectedEntityUpgradePurchaseSignal>().Dispatch();

			Get<CancelUpgradingEntitySignal>().Dispatch(4);

			// Canceling refunds 150 of the 300 water paid: 1000 - 300 + 150 = 850.
			Assert.Equal(1000 - 300 + 150, Amount(CurrencyType.Water));
			Assert.Equal(EntityStateType.Idle, Entity(4).EntityState);
			Assert.Equal(0, Entity(4).Level);
			AssertNoFailures();
		}

		[Fact]
		public void ACollectorFillsTheStoragesOnlyUpToTheirCapacity()
		{
			LoadBase();
			// Gold is set 50 short of the 2500 capacity.
			Get<CurrencySetModel>().CurrencyInstances[CurrencyType.Gold].Amount = 2500 - 50;
			var collector = Get<CollectorService>().GetCollectorModel(3);
			collector.CollectionTimestamp = DateTime.Now.AddHours(-1);
			Get<CollectorController>();

			Get<OffloadCollectorSignal>().Dispatch(3);

			Assert.Equal(2500, Amount(CurrencyType.Gold));
			// An hour's 200 has room for only 50, so 150 stays produced in the collector.
			Assert.Equal(150, collector.ProducedAmount);
			AssertNoFailures();
		}

		[Fact]
		public void AnExpiredBoostEnds()
		{
			LoadBase();
			Get<SelectEntityForBoostSignal>().Dispatch(3);
			Get<ConfirmSelectedEntityBoostPurchaseSignal>().Dispatch();
			// The start is set 25 hours back so the removal finds the boost expired.
			Get<BoostService>().GetRecentBoostModelByID(3).BoostStartTimestamp = DateTime.Now.AddHours(-25);

			Get<RemoveExpiredBoostsFromAllEntitiesSignal>().Dispatch();

			Assert.Null(Get<BoostService>().GetRecentBoostModelByID(3));
			AssertNoFailures();
		}

		[Fact]
		public void AWallRowIsSelectedRotatedAndUpgradedTogether()
		{
			LoadBase();

			Get<jalnemex.strategy.entity.wall.SelectWallRowSignal>().Dispatch(8);
			Assert.Equal(new List<int> { 8, 9, 10 }, Get<EntitySetModel>().SelectedEntityIDs);
			Get<jalnemex.strategy.entity.wall.RotateSelectedWallRowSignal>().Dispatch();
			// Rotation keeps the first wall at (30, 10) and lines the row up along the next two
			// tiles in y.
			Assert.Equal(new Vector2(30, 10), Entity(8).Coordinates);
			Assert.Equal(new Vector2(30, 11), Entity(9).Coordinates);
			Assert.Equal(new Vector2(30, 12), Entity(10).Coordinates);
			// The row's old tiles are ground again: a drag from the last wall's old tile pans the camera and leaves the row.
			Input.Touch(new Touch { position = ScreenPoint(new Vector2(32, 10)), phase = TouchPhase.Began });
			player.Frames(1);
			// The finger moves six tiles in one frame; wall 8 staying at (30, 10) afterwards shows
			// that the drag panned instead of moving the row.
			Input.Touch(new Touch { position = ScreenPoint(new Vector2(32, 16)), phase = TouchPhase.Moved });
			player.Frames(1);
			Input.Touch(new Touch { position = ScreenPoint(new Vector2(32, 16)), phase = TouchPhase.Ended });
			player.Frames(1);
			Assert.Equal(new Vector2(30, 10), Entity(8).Coordinates);

			Get<jalnemex.strategy.entity.wall.UpgradeSelectedWallRowSignal>().Dispatch();
			// Three walls at 100 gold each: 1000 - 300 leaves 700.
			Assert.Equal(1000 - 3 * 100, Amount(CurrencyType.Gold));
			// Walls upgrade at once.
			Assert.All(new[] { 8, 9, 10 }, id => Assert.Equal(1, Entity(id).Level));
			AssertNoFailures();
		}

		[Fact]
		public void ACanceledObstacleRemovalRefundsItsConfiguredAmount()
		{
			LoadBase();
			Get<SelectEntitySignal>().Dispatch(7);
			Get<ConfirmSelectedObstacleRemovalPurchaseSignal>().Dispatch();

			Get<CancelObstacleRemovalSignal>().Dispatch(7);

			// Canceling refunds 10 of the 100 gold paid, giving 910, and the obstacle stays.
			Assert.Equal(1000 - 100 + 10, Amount(CurrencyType.Gold));
			Assert.True(Get<EntitySetModel>().EntityInstances.ContainsKey(7));
			AssertNoFailures();
		}
	}
}
