using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using core.spriteanimations.TestContext;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.dataPath;
using jalnemex.strategy.scene.editSiteLayout;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using DowngradeEntityCommand = jalnemex.strategy.scene.editSiteLayout.DowngradeEntityCommand;
using UpgradeEntityCommand = jalnemex.strategy.scene.editSiteLayout.UpgradeEntityCommand;
using jalnemex.strategy.scene.test;
using jalnemex.strategy.scene.userInterface;
using scene.editSiteLayout.controller;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LayoutEditorTests
	{
		[Fact]
		public void TheTestScenesDebugPanelOpensEachLayoutEditorAndReturnsToTheHomeSite()
		{
			var printed = new List<string>();
			var player = StartWithTestScene(printed);
			var test = Root(player, "Test");
			// The menu is opened and closed at home before each editor.
			AssertTheHomeSiteAnswersItsOwnTaps(player);

			// A level of the single-player panel opens the site layout editor in place of the home site;
			// level 2 holds a turret, whose behaviour the editor loads and the home site's frames must not run.
			PressLevel(test, "Level 2");
			player.Frames(100);
			Assert.Contains("scene loaded: EditSiteLayout", printed);
			Assert.Contains("scene unloaded: HomeSite", printed);

			Press(test, "DebugPanelView/_openHomeSiteButton");
			player.Frames(100);
			Assert.Contains("scene unloaded: EditSiteLayout", printed);
			AssertTheHomeSiteAnswersItsOwnTaps(player);

			Press(test, "DebugPanelView/_editLayoutButton");
			player.Frames(100);
			Assert.Contains("scene loaded: EditDefaultLayout", printed);
			Assert.Null(player.ContextOf("HomeSite"));
			// The headquarters tapped in the editor is not selected at home.
			Drag(player, "EditDefaultLayout", new Vector2(18, 18), new Vector2(18, 18));

			Press(test, "DebugPanelView/_openHomeSiteButton");
			player.Frames(100);
			Assert.Contains("scene unloaded: EditDefaultLayout", printed);
			AssertTheHomeSiteAnswersItsOwnTaps(player);

			// The level panel still opens the editor over the home site loaded again.
			PressLevel(test, "Level 1");
			player.Frames(100);
			Assert.Equal(2, printed.Count(line => line == "scene loaded: EditSiteLayout"));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void TheStartCommandOpensTheNamedSceneOnTopOfTheGame()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			var printed = new StringWriter();
			var console = Console.Out;
			Console.SetOut(printed);
			try
			{
				Assert.Equal(0, Program.Main(new[] { "Test" }));
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Contains("context started: TestContext", printed.ToString());
		}

		[Fact]
		public void TheSpriteAnimationTestContextStartsWithAButtonForEachEntityView()
		{
			var printed = new List<string>();
			var player = StartWithTestScene(printed);
			int printedBefore = printed.Count;
			var root = new GameObject("AnimationTest");
			root.SetActive(false);
			root.AddComponent<AnimationTestContextView>();
			root.SetActive(true);
			var template = new GameObject("Type");
			new GameObject("Label").AddComponent<Text>().transform.SetParent(template.transform);
			template.AddComponent<Button>();
			var buttons = AddView<DebugButtonsView>(root, template);
			player.Frames(2);

			// One button per row of data/global/EntityViewDescriptions, named by its entity type.
			var container = buttons.UnitTypesContainer.transform;
			Assert.Equal(2, container.childCount);
			Assert.Equal("Headquarters", container.GetChild(0).GetComponentInChildren<Text>().text);
			Assert.Equal("BuildersDock", container.GetChild(1).GetComponentInChildren<Text>().text);
			Assert.DoesNotContain(printed.GetRange(printedBefore, printed.Count - printedBefore), line => line.StartsWith("script failed"));
		}

		[Fact]
		public void TheSiteLayoutEditorKeepsLevelsInRangeAndSetsTheSelectedBuildingsLoot()
		{
			var entities = new EntitySetModel();
			entities.EntityInstances[1] = new EntityMutableModel { ID = 1, Level = 1, Type = EntityType.Headquarters };
			entities.EntityInstances[2] = new EntityMutableModel { ID = 2, Level = 1, Type = EntityType.Rock1 };
			var changed = new List<int>();
			var levelChanged = new EntityLevelChangedSignal();
			levelChanged.AddListener(changed.Add);
			var upgrades = new ComponentRepository<UpgradeConfigEntry, EntityType>(x => x.EntityType);
			upgrades.Add(new UpgradeConfigEntry { EntityType = EntityType.Headquarters, Price = new ReadOnlyDictionary<int, int>(new[] { 1, 2 }, new[] { 100, 200 }) });
			Func<int, UpgradeEntityCommand> upgrade = id => new UpgradeEntityCommand { EntityID = id, EntitySetModel = entities, ObstacleSetModel = new ObstacleSetModel(), EntityLevelChangedSignal = levelChanged, EntityUpgradeService = new EntityUpgradeService { UpgradeConfigEntrys = upgrades } };
			Func<int, DowngradeEntityCommand> downgrade = id => new DowngradeEntityCommand { EntityID = id, EntitySetModel = entities, ObstacleSetModel = new ObstacleSetModel(), EntityLevelChangedSignal = levelChanged };

			// Upgrades stop at the highest level of the price table; downgrades stop at 0.
			upgrade(1).Execute();
			upgrade(1).Execute();
			Assert.Equal(2, entities.EntityInstances[1].Level);
			downgrade(1).Execute();
			downgrade(1).Execute();
			downgrade(1).Execute();
			Assert.Equal(0, entities.EntityInstances[1].Level);
			Assert.Equal(new[] { 1, 1, 1, 1 }, changed);

			// Obstacles keep their level.
			upgrade(2).Execute();
			downgrade(2).Execute();
			Assert.Equal(1, entities.EntityInstances[2].Level);
			Assert.Equal(4, changed.Count);

			// Loot goes to the selected building only: added first, then replaced.
			// The battle load gives the loot model its instances.
			var loot = new EntityLootSetModel { Instances = new Dictionary<int, EntityLootMutableModel>() };
			var service = new EntityService { EntitySetModel = entities };
			Action<CurrencyType, int> setLoot = (currency, amount) => new SelectedEntityLootAmountChangedCommand { CurrencyType = currency, Amount = amount, EntityLootSetModel = loot, EntitySetModel = entities, EntityService = service }.Execute();
			setLoot(CurrencyType.Gold, 10);
			Assert.Empty(loot.Instances);
			entities.SelectedEntityID = 1;
			setLoot(CurrencyType.Gold, 10);
			setLoot(CurrencyType.Gold, 25);
			Assert.Equal(25, loot.GetInstance(1).Currencies[CurrencyType.Gold]);

			// Saving puts the buildings and the positive loot into the selected level's entry.
			entities.EntityInstances[1].Coordinates = new Vector2(4, 7);
			loot.Instances[2] = new EntityLootMutableModel(2);
			loot.Instances[2].Currencies[CurrencyType.Gold] = 0;
			var battles = new SinglePlayerBattleSetModel { SelectedLevelID = 3 };
			battles.Battles[3] = new BattleEntry { id = 3 };
			var main = (MainContext)StartWithTestScene(new List<string>()).ContextOf("Loading");
			main.injectionBinder.GetInstance<ResourceSetModel>().ResourceDescriptions[ResourceType.SinglePlayerBattleDescriptions] = new ResourceImmutableModel(ResourceType.SinglePlayerBattleDescriptions, FileLoaderType.Resource, FileSaverType.Persistent, "SinglePlayerBattleDescriptions.json");
			new jalnemex.strategy.scene.editSiteLayout.SaveLayoutCommand { SinglePlayerBattleSetModel = battles, EntitySetModel = entities, EntityLootSetModel = loot, ResourceSaverService = main.injectionBinder.GetInstance<ResourceSaverService>() }.Execute();
			var saved = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.persistentDataPath, "SinglePlayerBattleDescriptions.json")))["battles"][0];
			Assert.Equal(2, saved["entities"].Count);
			Assert.Equal(0, (int)saved["entities"][0]["level"]);
			Assert.Equal(7, (int)saved["entities"][0]["y"]);
			Assert.Equal(1, saved["entityLoot"].Count);
			Assert.Equal(25, (int)saved["entityLoot"][0]["amount"]);
		}

		[Fact]
		public void TheSiteLayoutEditorEditsTheSelectedLevelOverTheLoadedBaseSavesItAndGivesTheBaseBack()
		{
			var printed = new List<string>();
			var player = StartWithTestScene(printed);
			var test = Root(player, "Test");
			PressLevel(test, "Level 1");
			player.Frames(100);
			var editor = Root(player, "EditSiteLayout");
			// Level 1 of the single-player descriptions, not the home base.
			Assert.Equal(new[] { EntityType.Headquarters, EntityType.GoldStorage }, ((EditSiteLayoutContext)player.ContextOf("EditSiteLayout")).injectionBinder.GetInstance<EntitySetModel>().EntityInstances.Values.Select(x => x.Type));
			Func<string, InputField> loot = currency => editor.Find("EditLayoutEntityPlacementCanvasView/_currencyContentGameObject/" + currency).GetComponent<CurrencyInputPanel>().InputField;
			Action<string, string> type = (currency, amount) => { loot(currency).text = amount; loot(currency).onEndEdit.Invoke(amount); };

			// The headquarters is tapped, dragged to 20,20, raised two levels and lowered one, and given water to loot.
			Drag(player, "EditSiteLayout", new Vector2(10, 10), new Vector2(10, 10));
			Drag(player, "EditSiteLayout", new Vector2(10, 10), new Vector2(20, 20));
			Press(editor, "EditLayoutEntityPlacementCanvasView/_increaseLevelButton");
			Press(editor, "EditLayoutEntityPlacementCanvasView/_increaseLevelButton");
			Press(editor, "EditLayoutEntityPlacementCanvasView/_decreaseLevelButton");
			type("Water", "300");
			// The gold storage shows its loot, which is typed over.
			Drag(player, "EditSiteLayout", new Vector2(16, 10), new Vector2(16, 10));
			Assert.Equal("500", loot("Gold").text);
			type("Gold", "250");
			Press(editor, "UI/SafeArea/LayoutEdit/_saveButton");

			var saved = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.persistentDataPath, "data/singlePlayerBattleSite/SinglePlayerBattleDescriptions")))["battles"][0];
			var entries = saved["entities"];
			Assert.Equal("1:1@20,20 2:0@16,10", string.Join(" ", Enumerable.Range(0, entries.Count).Select(i => entries[i]["id"] + ":" + entries[i]["level"] + "@" + entries[i]["x"] + "," + entries[i]["y"])));
			var loots = saved["entityLoot"];
			Assert.Equal("2:2:250 1:1:300", string.Join(" ", Enumerable.Range(0, loots.Count).Select(i => loots[i]["id"] + ":" + loots[i]["type"] + ":" + loots[i]["amount"])));

			Press(test, "DebugPanelView/_openHomeSiteButton");
			player.Frames(100);
			// The player's base comes back as it was, and the editor's selection has no say there.
			var home = ((jalnemex.strategy.scene.homesite.HomeSiteContext)player.ContextOf("HomeSite")).injectionBinder.GetInstance<EntitySetModel>();
			Assert.Equal(10, home.EntityInstances.Count);
			Assert.Equal(new Vector2(18, 18), home.EntityInstances[1].Coordinates);
			AssertTheHomeSiteAnswersItsOwnTaps(player);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void TheDefaultLayoutEditorSavesAndSendsTheEditedLayoutWhichANewPlayerGets()
		{
			var printed = new List<string>();
			var player = StartWithTestScene(printed);
			Press(Root(player, "Test"), "DebugPanelView/_editLayoutButton");
			player.Frames(100);
			var placed = EditTheDefaultLayout(player);

			// The file keeps the default layout's header; new players start at level 0.
			Assert.StartsWith("ID|EntityType|Level|CoordinateX|CoordinateY\n1|10100|0|18|18\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data/entity/EntityModelsDefault")));
			Assert.Equal((int)EntityType.Tree1 + "@8,30", placed[7]);
			Assert.Equal((int)EntityType.GoldMine + "@20,30", placed[11]);
			Assert.False(placed.ContainsKey(8));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void TheDefaultLayoutEditorOpenedAfterTheSiteEditorMovesAndPlacesBuildingsAsWell()
		{
			var printed = new List<string>();
			var player = StartWithTestScene(printed);
			var test = Root(player, "Test");
			PressLevel(test, "Level 1");
			player.Frames(100);
			// The level's headquarters is tapped before going home.
			Drag(player, "EditSiteLayout", new Vector2(10, 10), new Vector2(10, 10));
			Press(test, "DebugPanelView/_openHomeSiteButton");
			player.Frames(100);
			Press(test, "DebugPanelView/_editLayoutButton");
			player.Frames(100);
			var placed = EditTheDefaultLayout(player);

			Assert.Equal((int)EntityType.Tree1 + "@8,30", placed[7]);
			Assert.Equal((int)EntityType.GoldMine + "@20,30", placed[11]);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// In the default layout editor: the tree tapped and dragged from 6,6 to 8,30, a wall tapped and taken
		/// away with the placement canvas's cancel, a gold mine taken from the palette, dragged to 20,30 and
		/// confirmed, and the layout saved; gives the layout that a new player then gets (id: type@x,y).
		/// </summary>
		private static Dictionary<int, string> EditTheDefaultLayout(GamePlayer player)
		{
			var editor = Root(player, "EditDefaultLayout");
			Drag(player, "EditDefaultLayout", new Vector2(6, 6), new Vector2(6, 6));
			Drag(player, "EditDefaultLayout", new Vector2(6, 6), new Vector2(8, 30));
			Drag(player, "EditDefaultLayout", new Vector2(30, 10), new Vector2(30, 10));
			Press(editor, "EntityPlacementCanvasView/_cancelButton");
			var palette = editor.GetComponentsInChildren<jalnemex.strategy.scene.userInterface.siteEdit.EntityPanel>();
			Press(palette.First(panel => (EntityType)typeof(jalnemex.strategy.scene.userInterface.siteEdit.EntityPanel).GetField("_entityType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel) == EntityType.GoldMine).transform, "Button");
			Drag(player, "EditDefaultLayout", new Vector2(0, 0), new Vector2(20, 30));
			Press(editor, "EntityPlacementCanvasView/_confirmButton");
			Press(editor, "UI/SafeArea/LayoutEdit/_saveButton");
			// The queued update_default_layout goes out with the next network update.
			player.Frames(3, 31f);

			string playerID = (string)Ask(player, "login", "MPID", "another device")["PlayerID"];
			var layout = LitJson.JsonMapper.ToObject((string)Ask(player, "get_player", "PlayerID", playerID)["Layout"]);
			return Enumerable.Range(0, layout.Count).ToDictionary(i => (int)layout[i]["id"], i => (int)layout[i]["type"] + "@" + layout[i]["x"] + "," + layout[i]["y"]);
		}

		/// <summary>
		/// On the home site: a drag from the headquarters, not tapped there, pans the map and moves nothing;
		/// a tap on the gold storage opens its menu and a tap on the ground closes it.
		/// </summary>
		private static void AssertTheHomeSiteAnswersItsOwnTaps(GamePlayer player)
		{
			var entities = ((jalnemex.strategy.scene.homesite.HomeSiteContext)player.ContextOf("HomeSite")).injectionBinder.GetInstance<EntitySetModel>();
			var camera = Root(player, "HomeSite").GetComponentInChildren<jalnemex.strategy.scene.site.SiteView>()._camera.transform;
			var view = camera.position;
			Drag(player, "HomeSite", new Vector2(18, 18), new Vector2(24, 30));
			Assert.Equal(new Vector2(18, 18), entities.EntityInstances[1].Coordinates);
			Assert.NotEqual(view, camera.position);

			Drag(player, "HomeSite", new Vector2(18, 24), new Vector2(18, 24));
			player.Frames(30);
			var menu = Root(player, "HomeSite").Find("UI/SafeArea/EntityMenu/_buttonGroup").GetComponent<CanvasGroup>();
			Assert.Equal(4, entities.SelectedEntityID);
			Assert.Equal(1f, menu.alpha);
			Drag(player, "HomeSite", new Vector2(30, 30), new Vector2(30, 30));
			player.Frames(30);
			Assert.Equal(-1, entities.SelectedEntityID);
			Assert.Equal(0f, menu.alpha);
		}

		/// <summary>
		/// A request of another device to the game's server stand-in, as the game sends it.
		/// </summary>
		private static LitJson.JsonData Ask(GamePlayer player, string method, string field, string value)
		{
			var form = new Dictionary<string, string> { { "validation", "jalnemex" }, { "Method", method }, { field, value } };
			using (var client = new System.Net.Http.HttpClient())
			{
				return LitJson.JsonMapper.ToObject(client.PostAsync(player.Server.Address, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
			}
		}

		private static GamePlayer StartWithTestScene(List<string> printed)
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			var player = new GamePlayer(printed.Add);
			// The debug scene is opened on top of the running game, as the start command's scene argument does.
			player.Run(300, scene: "Test");
			return player;
		}

		/// <summary>
		/// Adds a view as its prefab would hold it: every button and panel field set.
		/// </summary>
		private static T AddView<T>(GameObject parent, GameObject type = null) where T : Component
		{
			var gameObject = new GameObject(typeof(T).Name);
			gameObject.SetActive(false);
			gameObject.transform.SetParent(parent.transform);
			var view = gameObject.AddComponent<T>();
			foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.FieldType == typeof(Button)) field.SetValue(view, new GameObject(field.Name).AddComponent<Button>());
				else if (field.FieldType == typeof(GameObject)) field.SetValue(view, field.Name == "Type" && type != null ? type : new GameObject(field.Name));
			}
			gameObject.SetActive(true);
			return view;
		}

		/// <summary>The root of a loaded scene's context view.</summary>
		private static Transform Root(GamePlayer player, string scene)
		{
			return ((GameObject)player.ContextOf(scene).GetContextView()).transform;
		}

		private static void Press(Transform root, string path)
		{
			root.Find(path).GetComponent<Button>().onClick.Invoke();
		}

		/// <summary>
		/// A finger put down on a tile of a scene's map, moved over a few frames to another and lifted there
		/// (on the same tile: a tap), through the scene's touch handler.
		/// </summary>
		private static void Drag(GamePlayer player, string scene, Vector2 from, Vector2 to)
		{
			var context = (strange.extensions.context.impl.MVCSContext)player.ContextOf(scene);
			var camera = ((GameObject)context.contextView).GetComponentInChildren<jalnemex.strategy.scene.site.SiteView>()._camera;
			var map = context.injectionBinder.GetInstance<jalnemex.strategy.scene.map.MapService>();
			Func<Vector2, Vector2> screen = tile => Vector2.Scale(camera.WorldToViewportPoint(map.GetCenterPosition(tile, 1)), new Vector2(Screen.width, Screen.height));
			int steps = from == to ? 1 : 4;
			for (int step = 0; step <= steps; step++)
			{
				// The last move reaches the end tile, where the finger is lifted.
				Input.Touch(new Touch { phase = step == 0 ? TouchPhase.Began : step == steps ? TouchPhase.Ended : TouchPhase.Moved, position = Vector2.Lerp(screen(from), screen(to), step / 3f) });
				player.Frames(1);
			}
		}

		/// <summary>Presses the row of the Test scene's single-player panel that shows the level's name.</summary>
		private static void PressLevel(Transform test, string name)
		{
			Press(test.GetComponentsInChildren<SinglePlayerDebugItem>().First(item => item.GetComponentInChildren<Text>().text == name).transform, "button");
		}
	}
}
