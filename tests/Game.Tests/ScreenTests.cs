/*
 * UI flow tests for a strategy game built on strangeioc contexts. Each test starts a fresh install
 * through GamePlayer, resolves models, signals and controllers from the home site's injection
 * binder, then either opens a screen or popup through UIControllerNew or presses buttons found by
 * transform path under the context view's "UI/SafeArea". After that it advances frames and asserts
 * on view text, object activity, model state and UIData's screen and popup lists. The shared lists
 * collect the game's printed output and the UIService load and unload announcements, and most
 * tests finish by requiring that no printed line starts with "script failed".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalnemex.strategy.config;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The screens' flows: popups and screens open through UIControllerNew from the commands that
	/// open them, their mediators read their models, their buttons dispatch the signals that run
	/// the game's commands, and the loading flow's checks run as their commands.
	/// </summary>
	public class ScreenTests
	{
		/// <summary>
		/// The running game. It is replaced by every StartGame call, so a test that starts twice,
		/// as the shared-server tests do, ends up talking to the second install only.
		/// </summary>
		private GamePlayer player;
		/// <summary>
		/// Receives every line the game prints, because StartGame passes its Add method to
		/// GamePlayer. Tests scan it for "script failed" and for scene unload messages.
		/// </summary>
		private readonly List<string> printed = new List<string>();
		/// <summary>
		/// Records UIService announcements in the order they fire, as "screen+", "screen-",
		/// "popup+" or "popup-" followed by the state type. It is filled only after StartGame
		/// subscribes, so screens loaded during start-up never appear here.
		/// </summary>
		private readonly List<string> announced = new List<string>();

		/// <summary>
		/// Declared only in this class, so that binding it in a test cannot collide with a signal
		/// the game already binds. It serves as a sequence whose first command is the unload guard.
		/// </summary>
		private class GuardedSignal : Signal { }

		/// <summary>
		/// Evaluated on every access rather than cached. After the game reloads and starts a new
		/// HomeSiteContext, later calls therefore reach the new context.
		/// </summary>
		private MVCSContext Home => (MVCSContext)player.ContextOf("HomeSite");

		/// <summary>
		/// Resolves from the current home context's binder on each call. Values fetched before a
		/// reload keep pointing at the old context's instances.
		/// </summary>
		private T Get<T>() => Home.injectionBinder.GetInstance<T>();

		/// <summary>Starts a new install, against a new server or the given one.</summary>
		private void StartGame(GameServerStandIn.GameServer server = null)
		{
			// Gives each install a new temporary persistent folder named by a GUID. Saved data
			// from earlier tests or installs can then never be loaded by this one.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			// A null server lets GamePlayer make its own. Passing another install's Server makes
			// both installs share it, which the match-finding and league-list tests rely on to see
			// a second player.
			player = new GamePlayer(printed.Add, server);
			// Lets start-up run before anything is touched. The tutorial test splits this same
			// step into Run(1) and Frames(300) so it can change the config in between.
			player.Run(300);
			// The handlers are attached to the home context's UIService only after start-up, so
			// the first Home screen load is not recorded.
			var ui = Get<UIService>();
			ui.ScreenLoaded += t => announced.Add("screen+" + t);
			ui.ScreenUnloaded += t => announced.Add("screen-" + t);
			ui.PopupLoaded += t => announced.Add("popup+" + t);
			ui.PopupUnloaded += t => announced.Add("popup-" + t);
		}

		/// <summary>Runs a command as its context runs it: injected from the home site's binder.</summary>
		private void Run<TCommand>() where TCommand : Command, new()
		{
			var command = new TCommand();
			// Injection must come before Execute, because the commands read their models and
			// config through injected members.
			Home.injectionBinder.injector.Inject(command);
			command.Execute();
		}

		/// <summary>
		/// Gives a screen's root object, or null when none is loaded, by looking it up under the
		/// named scene's context view. The object is expected to be named exactly as its
		/// UserInterfaceStateType value.
		/// </summary>
		private GameObject Opened(string scene, UserInterfaceStateType type)
		{
			// Transform.Find with this path only matches direct children of "UI/SafeArea", so a
			// nested popup would not be found.
			var found = ((GameObject)((MVCSContext)player.ContextOf(scene)).contextView).transform.Find("UI/SafeArea/" + type);
			return found != null ? found.gameObject : null;
		}

		/// <summary>
		/// The player-name popup, opened by its check command: the view is filled from
		/// PlayerProfileModel, a blank name is rejected, and a valid one is saved and closes the
		/// popup.
		/// </summary>
		[Fact]
		public void APopupOpensThroughShowFromItsCommandItsMediatorReadsItsModelAndItsButtonDispatchesItsSignal()
		{
			StartGame();
			var profile = Get<PlayerProfileModel>();
			// Pre-set so the test can check that the input field is filled from the profile rather
			// than left empty.
			profile.Name = "Player";
			// Zero seconds of required gameplay lets CheckPlayerNameCommand open the popup
			// immediately after start-up.
			Get<Config>().General.PlayerNameGameplaySeconds = 0;

			Run<CheckPlayerNameCommand>();
			// Popups are built over the next frames, so each Show is followed by a short frame
			// advance before the view is looked up.
			player.Frames(2);

			var popup = Opened("HomeSite", UserInterfaceStateType.PlayerName);
			Assert.NotNull(popup.GetComponent<PlayerNameMediator>());
			var view = popup.GetComponent<PlayerNameView>();
			Assert.Equal("Player", view.NameInput.text);
			Assert.Equal(UserInterfaceStateType.PlayerName, Get<UIData>().CurrentPopup);
			Assert.Contains("popup+PlayerName", announced);

			// An empty name is refused and the popup stays; a name runs ChangePlayerNameCommand.
			view.NameInput.text = "  ";
			// A name of only spaces leaves the profile name at "Player". That shows the input is
			// trimmed or checked for blanks before ChangePlayerNameCommand runs.
			view.ConfirmButton.onClick.Invoke();
			Assert.Equal("Player", profile.Name);
			view.NameInput.text = "Rex";
			view.ConfirmButton.onClick.Invoke();
			player.Frames(2);

			Assert.Equal("Rex", profile.Name);
			// A count of exactly 1 shows that the refused attempt was not counted.
			Assert.Equal(1, profile.NameSetCount);
			Assert.False(profile.IsChangingName);
			// Opened returns null once the popup object is gone, so this proves the popup was
			// unloaded and not just hidden.
			Assert.Null(Opened("HomeSite", UserInterfaceStateType.PlayerName));
			Assert.Equal(UserInterfaceStateType.None, Get<UIData>().CurrentPopup);
			Assert.Contains("popup-PlayerName", announced);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Switch swaps the current screen and fires the screen announcements. A popup type passed
		/// to Switch is ignored, and the menu's game button returns to Home.
		/// </summary>
		[Fact]
		public void SwitchReplacesTheCurrentScreenAndUIServiceAnnouncesIt()
		{
			StartGame();
			var controller = Get<UIControllerNew>();
			Assert.Equal(UserInterfaceStateType.Home, Get<UIData>().CurrentScreen);

			// Switch updates CurrentScreen and builds the new screen. The frame advance is needed
			// before its mediator can be found.
			controller.Switch(UserInterfaceStateType.Menu);
			player.Frames(2);
			var menu = Opened("HomeSite", UserInterfaceStateType.Menu);
			Assert.NotNull(menu.GetComponent<MenuMediator>());
			Assert.Equal(UserInterfaceStateType.Menu, Get<UIData>().CurrentScreen);
			// A popup is not a screen: Switch leaves it to Show.
			controller.Switch(UserInterfaceStateType.PlayerName);
			Assert.Equal(UserInterfaceStateType.Menu, Get<UIData>().CurrentScreen);

			// The menu's game button switches back home, which unloads the menu.
			Click(menu.transform, "gameButton");
			player.Frames(2);

			Assert.Equal(UserInterfaceStateType.Home, Get<UIData>().CurrentScreen);
			Assert.Null(Opened("HomeSite", UserInterfaceStateType.Menu));
			// The order shows that each Switch loads the new screen before it unloads the old one:
			// Menu in then Home out, Home in then Menu out.
			Assert.Equal(new[] { "screen+Menu", "screen-Home", "screen+Home", "screen-Menu" }, announced.ToArray());
		}

		/// <summary>
		/// The scene-loading screen lives in the "Loading" scene's main context, not in HomeSite.
		/// Its mediator hides the cancel button when site loading finishes, and hiding it
		/// deactivates it instead of destroying it.
		/// </summary>
		[Fact]
		public void TheLoadingScreenOpensInTheMainContextWhoseMediatorFollowsTheSiteLoading()
		{
			StartGame();
			Get<UIControllerNew>().Show(UserInterfaceStateType.SceneLoading);
			player.Frames(2);

			var screen = Opened("Loading", UserInterfaceStateType.SceneLoading);
			Assert.NotNull(screen.GetComponent<SceneLoadingMediator>());
			var view = screen.GetComponent<SceneLoadingView>();
			// The cancel button is activated first so the dispatch below has a visible change to
			// make.
			view.SetCancelButtonActive(true);
			Get<SiteLoadingFinishedSignal>().Dispatch();
			Assert.False(view.cancelButton.gameObject.activeSelf);
			// SceneLoading is kept between openings: hiding only deactivates it.
			Get<UIControllerNew>().Hide(UserInterfaceStateType.SceneLoading);
			// The screen reference kept from before the Hide is still a valid object, only
			// inactive. Popups that are unloaded instead of kept make Opened return null.
			Assert.False(screen.activeSelf);
		}

		/// <summary>
		/// The loading checks run one by one as commands: idle, account, player name and rate-us.
		/// Each opens its popup when its config limit is met, and after UnloadGameSignal both the
		/// checks and any sequence starting with CheckUnloadCommand do nothing.
		/// </summary>
		[Fact]
		public void TheLoadingChecksRunAsTheirCommandsShowTheirPopupsAndStopOnceTheGameIsUnloaded()
		{
			StartGame();
			var general = Get<Config>().General;
			// With a limit of 2, the first CheckIdleCommand after the reset counts 1 idle unit and
			// opens nothing, and the second reaches 2 and opens Reload.
			general.MaxIdleTime = 2;
			// Zero required session time, together with a null email below, lets
			// CheckAccountCommand force account creation right away.
			general.ForceCreateAccountTotalSesionTimeSeconds = 0;
			general.ForceCreateAccountTime = 1;
			general.PlayerNameGameplaySeconds = 0;
			// A limit of one showing lets the second CheckRateUsCommand prove the cap is enforced.
			general.RateUsPopupShowCount = 1;
			general.RateUsPopupTimeoutSeconds = 0;
			var loading = Get<LoadingModel>();
			var ui = Get<UIData>();
			var profile = Get<PlayerProfileModel>();
			// No email means the profile has no account, which is the case the forced account
			// popup is for.
			profile.Email = null;
			profile.Name = "Player";

			// The seconds of the start count as idle: from none.
			Get<ResetIdlingSignal>().Dispatch();
			Run<CheckIdleCommand>();
			Assert.DoesNotContain(UserInterfaceStateType.Reload, ui.ActivePopups);
			Run<CheckIdleCommand>();
			Assert.Equal(2, loading.TimeIdle);
			Assert.Contains(UserInterfaceStateType.Reload, ui.ActivePopups);
			Get<ResetIdlingSignal>().Dispatch();
			// Dispatching the reset signal sets TimeIdle back to 0 even though the Reload popup
			// stays open.
			Assert.Equal(0, loading.TimeIdle);

			Run<CheckAccountCommand>();
			Assert.Contains(UserInterfaceStateType.ForceCreateAccount, ui.ActivePopups);
			// Showing the forced account popup is also recorded in ApplicationModel.
			Assert.True(Get<ApplicationModel>().ForceAccountCreateShown);

			Run<CheckPlayerNameCommand>();
			Assert.Contains(UserInterfaceStateType.PlayerName, ui.ActivePopups);
			Assert.True(profile.IsChangingName);

			Run<CheckRateUsCommand>();
			Assert.Contains(UserInterfaceStateType.RateUs, ui.ActivePopups);
			Assert.Equal(1, Get<PlayerService>().Model.RateUsShownCount);
			// Shown at most RateUsPopupShowCount times.
			Get<UIControllerNew>().Hide(UserInterfaceStateType.RateUs);
			// RateUsShownCount is already 1, which equals the configured limit, so this second
			// check must leave RateUs closed.
			Run<CheckRateUsCommand>();
			Assert.DoesNotContain(UserInterfaceStateType.RateUs, ui.ActivePopups);

			// Unloaded: the checks and the sequences guarded by CheckUnloadCommand stop.
			Get<UnloadGameSignal>().Dispatch();
			Assert.True(loading.Unloaded);
			// Binds the test signal to a sequence that starts with the unload guard. If the guard
			// did not stop the sequence, ResetIdlingCommand would set TimeIdle back to 0.
			Home.commandBinder.Bind<GuardedSignal>().InSequence().To<CheckUnloadCommand>().To<ResetIdlingCommand>();
			Run<CheckIdleCommand>();
			// TimeIdle stays at the 0 it was reset to, so an idle check after unloading counts
			// nothing.
			Assert.Equal(0, loading.TimeIdle);
			loading.TimeIdle = 5;
			// TimeIdle is set to 5 before the dispatch. Reading 5 afterwards proves
			// ResetIdlingCommand never ran after CheckUnloadCommand.
			Get<GuardedSignal>().Dispatch();
			Assert.Equal(5, loading.TimeIdle);
		}

		/// <summary>
		/// A lost connection unloads the game and opens the ConnectionLost popup, whose mediator
		/// then unloads the Loading scene.
		/// </summary>
		[Fact]
		public void ConnectionLostUnloadsTheGameAndShowsItsPopupWhichUnloadsTheLoadingScene()
		{
			StartGame();

			// Dispatching the signal sets Unloaded and records the popup in UIData synchronously.
			// The popup's view only appears after the frame advance.
			Get<ShowConnectionLostSignal>().Dispatch();
			Assert.True(Get<LoadingModel>().Unloaded);
			Assert.Contains(UserInterfaceStateType.ConnectionLost, Get<UIData>().ActivePopups);
			player.Frames(2);

			// Its mediator unloads the Loading scene, which holds the main context, so nothing is left to reload.
			Assert.NotNull(Opened("HomeSite", UserInterfaceStateType.ConnectionLost).GetComponent<ConnectionLostMediator>());
			// The line comes from the game's printed output. Because the Loading scene holds the
			// main context, this unload leaves nothing to reload.
			Assert.Contains("scene unloaded: Loading", printed);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The Reload popup's button starts a full reload that restarts both contexts.
		/// </summary>
		[Fact]
		public void TheReloadPopupsButtonReloadsTheGame()
		{
			StartGame();
			var loading = Get<LoadingModel>();
			// The reload popup (as the idle check opens it): its button runs ReloadGameCommand.
			Get<UIControllerNew>().Show(UserInterfaceStateType.Reload);
			player.Frames(2);
			// Waiting two frames before the click lets the popup's view and its ReloadView be
			// built.
			Opened("HomeSite", UserInterfaceStateType.Reload).GetComponent<ReloadView>().ReloadButton.onClick.Invoke();

			// Straight after the click, LoadingModel is flagged as resetting and UIData has no
			// open popups. The contexts restart only during the frames that follow.
			Assert.True(loading.Reseting);
			Assert.Empty(Get<UIData>().ActivePopups);
			player.Frames(300);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
			// The list of started contexts shows MainContext and HomeSiteContext twice: once at
			// start-up and once for the reload.
			Assert.Equal(new[] { "MainContext", "HomeSiteContext", "MainContext", "HomeSiteContext" }, player.StartedContexts);
		}

		/// <summary>
		/// The entity menu opens only when the last popup closes while a building is selected. The
		/// test then checks the menu's name text and the order of its buttons, and that each button
		/// stacks its popup on top of the menu.
		/// </summary>
		[Fact]
		public void TheEntityMenuReopensForTheSelectedBuildingWithItsActionsAndItsButtonsRunThem()
		{
			StartGame();
			var ui = Get<UIControllerNew>();

			// The menu opens once the last popup closes while a building is selected, and not before.
			ui.Show(UserInterfaceStateType.ShieldInfo);
			ui.Hide(UserInterfaceStateType.ShieldInfo);
			Assert.DoesNotContain(UserInterfaceStateType.EntityMenu, Get<UIData>().ActivePopups);
			// Selects entity 4, the gold storage in the starting base according to the assertions
			// below.
			Get<jalnemex.strategy.entity.SelectEntitySignal>().Dispatch(4);
			ui.Show(UserInterfaceStateType.ShieldInfo);
			ui.Hide(UserInterfaceStateType.ShieldInfo);
			player.Frames(2);

			var menu = Opened("HomeSite", UserInterfaceStateType.EntityMenu);
			Assert.NotNull(menu.GetComponent<EntityMenuMediator>());
			// The model level is 0 here (another test reads it as 0), yet the name shows "Level
			// 1". The menu therefore displays the model level plus one. The size tag is
			// TextMeshPro rich text.
			Assert.Equal("Gold Storage <size=23>(Level 1)</size>", menu.transform.Find("entityNameText").GetComponent<TextMeshProUGUI>().text);
			var buttons = menu.transform.Find("_buttonContainer");
			Assert.Equal("Info", Text(buttons.GetChild(0), "Text"));
			// The Info button is a fixed child at index 0. The two action buttons after it are
			// instantiated prefabs, which is why their names end in "(Clone)".
			Assert.Equal(new[] { "UpgradeMenuButton(Clone)", "UpgradeNowMenuButton(Clone)" }, new[] { 1, 2 }.Select(i => buttons.GetChild(i).name));

			// Info opens the entity info popup; Upgrade the upgrade popup.
			buttons.GetChild(0).GetComponent<Button>().onClick.Invoke();
			buttons.GetChild(1).GetComponent<Button>().onClick.Invoke();
			// ActivePopups is ordered from oldest to newest, so the menu stays at the bottom and
			// each button's popup is added above it.
			Assert.Equal(new[] { UserInterfaceStateType.EntityMenu, UserInterfaceStateType.EntityInfo, UserInterfaceStateType.EntityUpgrade }, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// The storage's menu shows the upgrade price and the instant upgrade's ruby price, and the
		/// instant button charges exactly that. A tree's menu shows its removal price, and an
		/// upgrading storage's finish-now button charges the price it displays.
		/// </summary>
		[Fact]
		public void TheEntityMenusOwnButtonsShowTheStoragesUpgradePricesTheTreesRemovalPriceAndTheUpgradingStoragesFinishNowPrice()
		{
			StartGame();
			var storage = Get<jalnemex.strategy.entity.EntitySetModel>().EntityInstances[4];
			var rubies = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby];
			// Tap simulates a touch on the building. The fifteen frames that follow give the menu
			// time to open and fill.
			Tap(4);
			player.Frames(15);
			var buttons = Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform.Find("_buttonContainer");
			Assert.Equal("Upgrade", Text(buttons.GetChild(1), "_actionText"));
			Assert.Equal("300", Text(buttons.GetChild(1), "_upgradeButtonText"));
			// The instant upgrade's ruby price, under the confirmation threshold, is what its button takes.
			var price = int.Parse(Text(buttons.GetChild(2), "PriceText"));
			var before = rubies.Amount;
			buttons.GetChild(2).GetComponent<Button>().onClick.Invoke();
			// The level goes from 0 to 1, because the price is below the confirmation threshold
			// and no confirmation popup stands in between.
			Assert.Equal(1, storage.Level);
			Assert.Equal(before - price, rubies.Amount);

			// Entity 7 is a tree, so the same menu object is rebuilt with Remove at index 1.
			Tap(7);
			player.Frames(15);
			Assert.Equal("Remove", Text(buttons.GetChild(1), "ActionText"));
			Assert.Equal("100", Text(buttons.GetChild(1), "PriceText"));

			// Once the storage upgrades, its finish-now button shows the price that it takes.
			StartUpgradeFromTheMenu(4);
			Assert.Equal("Finish now!", Text(buttons.GetChild(2), "ActionText"));
			price = int.Parse(Text(buttons.GetChild(2), "PriceText"));
			before = rubies.Amount;
			buttons.GetChild(2).GetComponent<Button>().onClick.Invoke();
			// Finishing the upgrade that was started from level 1 gives level 2.
			Assert.Equal(2, storage.Level);
			Assert.Equal(before - price, rubies.Amount);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The entity info popup fills its header, statistics rows and description from the configs
		/// of the selected building. The same popup object is reused for the next building and
		/// refilled.
		/// </summary>
		[Fact]
		public void TheEntityInfoPopupShowsTheSelectedBuildingsStatisticsFromTheConfigs()
		{
			StartGame();
			// The menu's Info button of the tapped building, once the menu has faded in.
			Transform OpenInfo(int entityID)
			{
				Tap(entityID);
				player.Frames(30);
				Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform.Find("_buttonContainer").GetChild(0).GetComponent<Button>().onClick.Invoke();
				player.Frames(2);
				return Opened("HomeSite", UserInterfaceStateType.EntityInfo).transform;
			}
			var info = OpenInfo(4);

			// The info's mediator fills the header and the statistics' mediator the rows.
			Assert.Equal("Gold Storage Level 1", info.Find("entityHeaderText").GetComponent<TextMeshProUGUI>().text);
			var rowsShown = info.Find("Statistics");
			Assert.Equal("Hitpoints: 400", rowsShown.Find("Row0/_statisticText").GetComponent<TextMeshProUGUI>().text);
			// Numbers use a space as thousands separator, as ToSpaceString does elsewhere, so a
			// capacity of 1500 is shown as "1 500".
			Assert.Equal("Capacity: 600/1 500", rowsShown.Find("Row1/_statisticText").GetComponent<TextMeshProUGUI>().text);
			// The storage fills two rows, so the third row is deactivated. The defence block is
			// hidden for a building that does not defend.
			Assert.False(rowsShown.Find("Row2").gameObject.activeSelf);
			Assert.False(info.Find("_defenseStatistics").gameObject.activeSelf);
			// Enabled under the scene, its description panel shows the building's description.
			Assert.Equal("Stores gold", info.Find("Description/entityDescriptionText").GetComponent<TextMeshProUGUI>().text);
			// Its close button returns to the entity menu.
			Click(info, "closeButton");
			// Closing the info popup leaves only the entity menu, meaning the close button returns
			// to the menu and not to the home screen.
			Assert.Equal(new[] { UserInterfaceStateType.EntityMenu }, Get<UIData>().ActivePopups);

			// The kept screen, opened for the gold mine, shows the mine's own figures.
			Assert.Same(info, OpenInfo(Get<jalnemex.strategy.entity.EntityService>().GetFirstEntityID(jalnemex.strategy.entity.EntityType.GoldMine)));
			Assert.Equal("Gold Mine Level 1", info.Find("entityHeaderText").GetComponent<TextMeshProUGUI>().text);
			Assert.Equal("Production rate: 200", rowsShown.Find("Row1/_statisticText").GetComponent<TextMeshProUGUI>().text);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// In a single-player battle, surrender opens the battle end in defeat with zero damage and
		/// gold, and its return button loads the home site again.
		/// </summary>
		[Fact]
		public void SurrenderingEndsTheSinglePlayerBattleWhoseEndShowsTheResultAndReturnsHome()
		{
			StartGame();
			// The first level, as HttpGetPlayerCommand leaves the levels from their descriptions.
			var main = (MVCSContext)player.ContextOf("Loading");
			var levels = main.injectionBinder.GetInstance<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleService>();
			var files = main.injectionBinder.GetInstance<jalnemex.strategy.services.ResourceLoaderService>();
			levels.DeserializeBattleInstances(files.LoadFile(jalnemex.strategy.strings.ResourceType.SinglePlayerBattleModels));
			levels.DeserializeBattleDescriptions(files.LoadFile(jalnemex.strategy.strings.ResourceType.SinglePlayerBattleDescriptions));
			// Deserializing instances and descriptions and then creating the missing instances
			// leaves the first level ready to load, as the test's comment says the HTTP command
			// would.
			levels.CreateMissingBattleInstances();
			main.injectionBinder.GetInstance<jalnemex.strategy.scene.singlePlayerBattleSite.LoadSinglePlayerBattleSiteSignal>().Dispatch();
			// A hundred frames give the single-player battle site scene time to load and start its
			// context.
			player.Frames(100);
			var battle = (MVCSContext)player.ContextOf("SinglePlayerBattleSite");
			// The battle is prepared inside the battle site's own context, whose binder and
			// UIControllerNew are separate from the home ones.
			battle.injectionBinder.GetInstance<jalnemex.strategy.scene.battlesite.PrepareBattleSignal>().Dispatch();
			player.Frames(10);

			// Without stars, the battle's surrender button asks to surrender; its okay button ends the battle.
			battle.injectionBinder.GetInstance<UIControllerNew>().Show(UserInterfaceStateType.Surrender);
			player.Frames(2);
			var surrender = Opened("SinglePlayerBattleSite", UserInterfaceStateType.Surrender);
			Assert.Equal("Surrender", surrender.transform.Find("_headerText").GetComponent<TextMeshProUGUI>().text);
			Click(surrender.transform, "_okayButton");
			player.Frames(2);

			var end = Opened("SinglePlayerBattleSite", UserInterfaceStateType.BattleEnd);
			Assert.NotNull(end.GetComponent<BattleEndMediator>());
			// A surrender counts as a defeat: the victory object is off, the defeat object is on,
			// and the damage and gold texts read zero.
			Assert.False(end.transform.Find("VictoryObject").gameObject.activeSelf);
			Assert.True(end.transform.Find("DefeatObject").gameObject.activeSelf);
			Assert.Equal("0%", end.transform.Find("DamagePercentText").GetComponent<TextMeshProUGUI>().text);
			Assert.Equal("0", end.transform.Find("GoldText").GetComponent<TextMeshProUGUI>().text);
			// The end closes the surrender popup.
			Assert.DoesNotContain(UserInterfaceStateType.Surrender, battle.injectionBinder.GetInstance<UIData>().ActivePopups);

			Click(end.transform, "ReturnButton");
			player.Frames(100);
			// Returning starts HomeSiteContext again after SinglePlayerBattleSiteContext. Get then
			// resolves from the new home context, which is why CurrentScreen reads Home.
			Assert.Equal(new[] { "MainContext", "HomeSiteContext", "SinglePlayerBattleSiteContext", "HomeSiteContext" }, player.StartedContexts);
			Assert.Equal(UserInterfaceStateType.Home, Get<UIData>().CurrentScreen);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The speed-up token inventory names the upgrade it applies to and offers one panel per
		/// configured token: owned tokens can be used, the rest bought. Buying a token from the
		/// inventory uses it on the upgrade, while a token bought from the item shop is only used
		/// if the inventory is open.
		/// </summary>
		[Fact]
		public void TheSpeedUpInventoryShowsTheTokensForTheUpgradingBuildingAndCloses()
		{
			StartGame();
			// With no Token1 owned, the first panel must show Buy instead of SpeedUp.
			Get<jalnemex.strategy.speedUpToken.SpeedUpTokenSetModel>().Inventory[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1] = 0;
			// The gold storage's upgrade, started from its menu's upgrade popup; the menu's SpeedUp opens the inventory.
			var buttons = StartUpgradeFromTheMenu(4);
			// The SpeedUp button is found by its label among the active menu buttons, not by
			// index, because its position in the menu can change.
			void PressSpeedUp()
			{
				Enumerable.Range(0, buttons.childCount).Select(buttons.GetChild).First(b => b.gameObject.activeSelf && b.Find("Text")?.GetComponent<TextMeshProUGUI>().text == "SpeedUp").GetComponent<Button>().onClick.Invoke();
				player.Frames(2);
			}
			PressSpeedUp();

			// Its top panel names the level that the upgrade reaches.
			var inventory = Opened("HomeSite", UserInterfaceStateType.SpeedUpTokenInventory).transform;
			Assert.Equal("Time left to upgrade Gold Storage to Level 2", Text(inventory, "SpeedUpInventoryTopPanel/_descriptionTextField"));
			// One panel a configured token: owned tokens are used, others bought.
			Assert.Equal(new[] { true, true, true, false }, new[] { 0, 1, 2, 3 }.Select(i => inventory.Find("Panel" + i).gameObject.activeSelf));
			Assert.Equal("5 minutes", inventory.Find("Panel1/NameText").GetComponent<TextMeshProUGUI>().text);
			Assert.True(inventory.Find("Panel1/SpeedUpButton").gameObject.activeSelf);
			Assert.False(inventory.Find("Panel0/SpeedUpButton").gameObject.activeSelf);
			Assert.True(inventory.Find("Panel0/BuyButton").gameObject.activeSelf);
			Assert.True(inventory.Find("SpeedUpInventoryTopPanel").gameObject.activeSelf);

			Click(inventory, "CloseButton");
			Assert.DoesNotContain(UserInterfaceStateType.SpeedUpTokenInventory, Get<UIData>().ActivePopups);

			// Opened again for the gold mine's upgrade, once the storage's is finished, it names the mine.
			buttons.GetChild(2).GetComponent<Button>().onClick.Invoke();
			StartUpgradeFromTheMenu(3);
			PressSpeedUp();
			Assert.Equal("Time left to upgrade Gold Mine to Level 2", Text(inventory, "SpeedUpInventoryTopPanel/_descriptionTextField"));

			// Its "Buy & Use" uses the token that it buys on the mine, once.
			var tokens = Get<jalnemex.strategy.speedUpToken.SpeedUpTokenSetModel>().Inventory;
			var rubies = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby];
			var mine = Get<jalnemex.strategy.services.ContractService>().GetFirstContractForEntity(3);
			// The mine's contract end time and the ruby balance are recorded together so that each
			// buy below can be measured against them.
			var (endTime, before) = (mine.EndTime, rubies.Amount);
			Click(inventory, "Panel0/BuyButton");
			// A one-minute token bought for 1 ruby and used straight away: the end time moves back
			// 1 minute, rubies fall by 1, and the Token1 count stays at 0.
			Assert.Equal((endTime.AddMinutes(-1), before - 1, 0), (mine.EndTime, rubies.Amount, tokens[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1]));

			// With none of the five-minute tokens owned and too few rubies for one, its "Buy & Use" opens the item shop over
			// the window; a one-minute token bought there (one owned) is used on the mine once.
			(tokens[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1], tokens[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token2], rubies.Amount) = (1, 0, 2);
			Click(inventory, "Panel1/BuyButton");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.ItemShop).transform, "SpeedUpTab");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.ItemShop).transform, "SpeedUpPanel/Token0/BuyButton");
			// The shop purchase costs 1 ruby (2 becomes 1). Token1 goes to 2 and is used once on
			// the mine, ending at 1, and the end time is now 2 minutes earlier than the recorded
			// value.
			Assert.Equal((endTime.AddMinutes(-2), 1, 1), (mine.EndTime, rubies.Amount, tokens[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1]));

			// Once it is closed, a token bought in the item shop, with the mine still selected, stays in stock.
			Click(inventory, "CloseButton");
			Click(Opened("HomeSite", UserInterfaceStateType.Home).transform, "SpeedUpInventoryButton");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.ItemShop).transform, "SpeedUpTab");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.ItemShop).transform, "SpeedUpPanel/Token0/BuyButton");
			// With the inventory closed, a shop purchase only adds stock: Token1 goes from 1 to 2
			// and the end time stays 2 minutes earlier.
			Assert.Equal((endTime.AddMinutes(-2), 2), (mine.EndTime, tokens[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1]));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// An instant upgrade rebuilds the open menu for the new level. The instant button is
		/// hidden once the next level would go past what the headquarters allows, both right away
		/// and when the menu is opened again.
		/// </summary>
		[Fact]
		public void AnInstantUpgradeRebuildsTheOpenMenuForTheLevelReachedWithNoInstantUpgradePastTheAllowedLevel()
		{
			StartGame();
			Tap(4);
			player.Frames(15);
			var menu = Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform;
			var buttons = menu.Find("_buttonContainer");
			Assert.Equal("Upgrade now!", Text(buttons.GetChild(2), "ActionText"));
			buttons.GetChild(2).GetComponent<Button>().onClick.Invoke();
			// The two frames let the menu rebuild for level 1, which is displayed as "Level 2",
			// with the next upgrade priced at 700.
			player.Frames(2);

			Assert.Equal("Gold Storage <size=23>(Level 2)</size>", Text(menu, "entityNameText"));
			Assert.Equal("700", Text(buttons.GetChild(1), "_upgradeButtonText"));
			// At this level the instant upgrade is not allowed, so index 2 is inactive rather than
			// removed.
			Assert.False(buttons.GetChild(2).gameObject.activeSelf);

			// With the headquarters raised, the storage reaches its last level, where the menu has no instant upgrade, then and at its next opening.
			foreach (var entityID in new[] { 1, 4 })
			{
				Tap(entityID);
				player.Frames(15);
				buttons.GetChild(2).GetComponent<Button>().onClick.Invoke();
				player.Frames(2);
			}
			Assert.Equal(2, Get<jalnemex.strategy.entity.EntitySetModel>().EntityInstances[4].Level);
			Assert.False(buttons.GetChild(2).gameObject.activeSelf);
			// Tapping the headquarters and then the storage closes and reopens the storage's menu,
			// so the hidden instant button is checked on a fresh build as well.
			Tap(1);
			Tap(4);
			player.Frames(15);
			Assert.Equal("Gold Storage <size=23>(Level 3)</size>", Text(menu, "entityNameText"));
			Assert.False(buttons.GetChild(2).gameObject.activeSelf);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// A confirmation threshold of one ruby forces any instant upgrade through the Confirmation
		/// popup. The level only rises and the rubies are only charged when its confirm button is
		/// pressed.
		/// </summary>
		[Fact]
		public void AnInstantUpgradeAtTheRubyThresholdAsksForConfirmationWhoseButtonBuysIt()
		{
			StartGame();
			Get<Config>().General.RubyConfirmationThreshold = 1;
			Get<jalnemex.strategy.entity.SelectEntitySignal>().Dispatch(4);

			// Dispatches the menu action directly, which has the same effect as the menu's Upgrade
			// now button for the selected building.
			Get<PerformEntityMenuActionSignal>().Dispatch(EntityActionType.UpgradeNow);
			player.Frames(2);

			var confirmation = Opened("HomeSite", UserInterfaceStateType.Confirmation).transform;
			Assert.Equal("Instant Upgrade", confirmation.Find("titleText").GetComponent<TextMeshProUGUI>().text);
			var price = int.Parse(confirmation.Find("confirmButtonText").GetComponent<TextMeshProUGUI>().text);
			var rubies = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby].Amount;
			// Before confirming, the level is still 0, proving that the dispatch alone did not
			// upgrade anything.
			Assert.Equal(0, Get<jalnemex.strategy.entity.EntityService>().GetSelectedInstance().Level);

			Click(confirmation, "confirmButton");

			Assert.Equal(1, Get<jalnemex.strategy.entity.EntityService>().GetSelectedInstance().Level);
			Assert.Equal(rubies - price, Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby].Amount);
			Assert.DoesNotContain(UserInterfaceStateType.Confirmation, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// A purchase the player is short for, but can cover with rubies, opens InsufficientFunds.
		/// Closing it dispatches the cancel signal once and removes the popup.
		/// </summary>
		[Fact]
		public void AShortPurchaseThePlayerCanCoverWithRubiesOpensInsufficientFundsWhoseCloseCancelsIt()
		{
			StartGame();
			var purchase = Get<PurchaseModel>();
			// The purchase model is filled directly, which is what the popup reads for its texts:
			// 1500 gold asked and 5 rubies needed.
			purchase.SelectedPurchasable = new Purchase(jalnemex.strategy.currency.CurrencyType.Gold, 1500);
			purchase.NecessarySpecialCurrencyAmount = 5;
			var cancelled = 0;
			Get<jalnemex.strategy.purchases.controller.SpecialCurrencyPurchaseCancelledSignal>().AddListener(() => cancelled++);

			Get<jalnemex.strategy.purchases.controller.BeginEntityUpgradeSpecialCurrencyPurchaseSignal>().Dispatch(4);
			player.Frames(2);

			var popup = Opened("HomeSite", UserInterfaceStateType.InsufficientFunds).transform;
			// The expected text names 500 gold as missing out of the 1500 asked.
			Assert.Equal("Buy the missing 500 Gold?", popup.Find("_infoTextField").GetComponent<TextMeshProUGUI>().text);
			Assert.Equal("5", popup.Find("_priceTextField").GetComponent<TextMeshProUGUI>().text);
			Click(popup, "_closeButton");
			Assert.Equal(1, cancelled);
			Assert.DoesNotContain(UserInterfaceStateType.InsufficientFunds, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// Star counts below the bonus threshold are only stored. Once the threshold is crossed,
		/// the league's gold bonus is paid, the remainder starts the next buffer, and the StarBonus
		/// popup shows the amount.
		/// </summary>
		[Fact]
		public void StarsReachingTheThresholdPayTheLeaguesStarBonusAndShowIt()
		{
			StartGame();
			var gold = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Gold];
			var before = gold.Amount;
			var buffers = Get<jalnemex.strategy.starBonus.StarBonusModel>().Buffers;

			// Short of the threshold (10) the stars are only counted; past it, the rest starts the next buffer.
			Get<jalnemex.strategy.starBonus.IncreaseStarBonusStarCountSignal>().Dispatch(4);
			Assert.DoesNotContain(UserInterfaceStateType.StarBonus, Get<UIData>().ActivePopups);
			// A total of 4 + 8 = 12 stars passes the threshold of 10. The first buffer pays out
			// and goes back to 0, and the 2 extra stars go into the second buffer, giving { 0, 2,
			// 0 }.
			Get<jalnemex.strategy.starBonus.IncreaseStarBonusStarCountSignal>().Dispatch(8);
			player.Frames(2);

			Assert.Equal(before + 250, gold.Amount);
			Assert.Equal(new[] { 0, 2, 0 }, buffers.Select(b => b.StarCount));
			var popup = Opened("HomeSite", UserInterfaceStateType.StarBonus).transform;
			Assert.Equal("+250", popup.Find("Amount0").GetComponent<TextMeshProUGUI>().text);
			// Only one reward was paid, so the second slot is hidden.
			Assert.False(popup.Find("Slot1").gameObject.activeSelf);
			Click(popup, "OkButton");
			Assert.DoesNotContain(UserInterfaceStateType.StarBonus, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The resource shop has one card per resource building showing its built count against the
		/// headquarters limit, and a card for a building that can still be built starts buying it.
		/// </summary>
		[Fact]
		public void TheResourceShopOffersWhatTheHeadquartersAllowsAndACardBeginsItsPurchase()
		{
			StartGame();
			Get<UIControllerNew>().Show(UserInterfaceStateType.ShopResource);
			player.Frames(2);

			// One card a resource building, with its count against what the headquarters' level allows.
			var cards = Opened("HomeSite", UserInterfaceStateType.ShopResource).transform.Find("buttonContainer");
			Func<int, string> count = i => cards.GetChild(i).Find("CountText").GetComponent<TextMeshProUGUI>().text;
			// Each count reads built/allowed, for example "1/2" means one built and two allowed at
			// the current headquarters level.
			Assert.Equal(new[] { "1/2", "1/2", "1/1", "1/2", "1/1" }, new[] { 0, 1, 2, 3, 4 }.Select(count));

			// A gold mine can be built: its card begins the purchase and leaves the shop.
			Click(cards.GetChild(1), "Button");
			// The purchase selects a new gold mine flagged as being built and closes all popups so
			// it can be placed.
			var bought = Get<jalnemex.strategy.entity.EntityService>().GetSelectedInstance();
			Assert.Equal(jalnemex.strategy.entity.EntityType.GoldMine, bought.Type);
			Assert.True(bought.IsBeingBuilt);
			Assert.Empty(Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// When the builder is busy, a second upgrade does not start. Instead the BuildersBusy
		/// popup offers to finish the running contract for rubies.
		/// </summary>
		[Fact]
		public void WithItsBuilderBusyAnUpgradeOffersToFinishTheSoonestContractForRubies()
		{
			StartGame();
			var entities = Get<jalnemex.strategy.entity.EntitySetModel>().EntityInstances;
			Get<jalnemex.strategy.entity.SelectEntitySignal>().Dispatch(4);
			Get<jalnemex.strategy.entity.ConfirmSelectedEntityUpgradePurchaseSignal>().Dispatch();
			// The storage's upgrade takes the builder, so its state becomes Upgrading.
			Assert.Equal(jalnemex.strategy.entity.EntityStateType.Upgrading, entities[4].EntityState);

			Get<jalnemex.strategy.entity.SelectEntitySignal>().Dispatch(1);
			Get<jalnemex.strategy.entity.ConfirmSelectedEntityUpgradePurchaseSignal>().Dispatch();
			player.Frames(2);

			// The headquarters upgrade is refused and stays Idle. BuildersBusy opens in its place.
			Assert.Equal(jalnemex.strategy.entity.EntityStateType.Idle, entities[1].EntityState);
			var popup = Opened("HomeSite", UserInterfaceStateType.BuildersBusy).transform;
			Assert.True(int.Parse(popup.Find("freeBuilderButtonText").GetComponent<TextMeshProUGUI>().text) > 0);
			Click(popup, "freeBuilderButton");
			// The free-builder button completes the storage's contract: the storage is Idle again
			// at level 1, and the popup is closed.
			Assert.Equal(jalnemex.strategy.entity.EntityStateType.Idle, entities[4].EntityState);
			Assert.Equal(1, entities[4].Level);
			Assert.DoesNotContain(UserInterfaceStateType.BuildersBusy, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// Pressing the home screen's attack button with too small an army opens the training
		/// center instead of the battle selection, and records that mission selection should
		/// follow.
		/// </summary>
		[Fact]
		public void TheHomeScreensAttackButtonTrainsTroopsFirstWhenTheArmyIsTooSmall()
		{
			StartGame();
			var ui = Get<UIControllerNew>();
			// Switches to Menu and back before the test uses the home screen's attack button.
			ui.Switch(UserInterfaceStateType.Menu);
			ui.Switch(UserInterfaceStateType.Home);
			player.Frames(2);

			var home = Opened("HomeSite", UserInterfaceStateType.Home);
			Assert.NotNull(home.GetComponent<HomeMediator>());
			Click(home.transform, "attackButton");

			Assert.Equal(new[] { UserInterfaceStateType.TrainingCenter }, Get<UIData>().ActivePopups);
			// The flag remembers that battle selection should open once troops are trained.
			Assert.True(Get<Selection>().OpenMissionSelection);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The home screen from the shipped scene sits in the safe area with its mediator. Its
		/// shop, missions and settings buttons open their popups, and closing the shop brings up
		/// the selected building's menu.
		/// </summary>
		[Fact]
		public void AfterTheStartTheShippedHomeScreenStandsInTheSafeAreaAndItsButtonsOpenTheirScreens()
		{
			StartGame();
			var home = Opened("HomeSite", UserInterfaceStateType.Home).transform;
			Assert.NotNull(home.GetComponent<HomeMediator>());

			// The shop's menu opens the resource shop, one card a resource building.
			Get<jalnemex.strategy.entity.SelectEntitySignal>().Dispatch(4);
			Click(home, "shopButton");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.ShopMenu).transform, "ResourcesButton");
			player.Frames(2);
			var shop = Opened("HomeSite", UserInterfaceStateType.ShopResource).transform;
			Assert.Equal(5, shop.Find("buttonContainer").childCount);

			// Closing the shop shows the selected building's menu.
			Click(shop, "closeButton");
			player.Frames(2);
			Assert.Equal("Gold Storage <size=23>(Level 1)</size>", Text(Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform, "entityNameText"));

			Click(home, "MissionsButton");
			// CurrentPopup is set as soon as the button is clicked, while the mediator exists only
			// after the frame advance.
			Assert.Equal(UserInterfaceStateType.Missions, Get<UIData>().CurrentPopup);
			player.Frames(2);
			Assert.NotNull(Opened("HomeSite", UserInterfaceStateType.Missions).GetComponent<MissionsMediator>());
			Click(home, "SettingsButton");
			Assert.Equal(UserInterfaceStateType.Settings, Get<UIData>().CurrentPopup);
			player.Frames(2);
			Assert.NotNull(Opened("HomeSite", UserInterfaceStateType.Settings).GetComponent<SettingsMediator>());
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		// --- Battle selection, level panel, army, research, item shop, leagues, accounts ---
		private static string Text(Transform root, string path) => root.Find(path).GetComponent<TextMeshProUGUI>().text;

		/// <summary>
		/// Fires the button's listeners directly. Invoke does not check whether the button is
		/// interactable or active.
		/// </summary>
		private static void Click(Transform root, string path) => root.Find(path).GetComponent<Button>().onClick.Invoke();

		/// <summary>Starts the game with a level 1 laboratory, selected as the entity menu's research opens its screen (it has no view here to select); gives the water.</summary>
		private jalnemex.strategy.currency.CurrencyMutableModel StartWithALaboratory()
		{
			StartGame();
			var entities = Get<jalnemex.strategy.entity.EntitySetModel>();
			entities.AddEntity(new jalnemex.strategy.entity.EntityMutableModel { ID = 50, Type = jalnemex.strategy.entity.EntityType.ArmyLaboratory, Level = 1, EntityState = jalnemex.strategy.entity.EntityStateType.Idle });
			entities.SelectedEntityID = 50;
			return Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Water];
		}

		/// <summary>With an army camp and a training center, two gunners trained and a third queued, opens the training center.</summary>
		private Transform OpenTrainingCenterWithTwoGunnersTrainedAndOneQueued()
		{
			var entities = Get<jalnemex.strategy.entity.EntitySetModel>();
			entities.AddEntity(new jalnemex.strategy.entity.EntityMutableModel { ID = 60, Type = jalnemex.strategy.entity.EntityType.ArmyCamp, Level = 0, EntityState = jalnemex.strategy.entity.EntityStateType.Idle });
			entities.AddEntity(new jalnemex.strategy.entity.EntityMutableModel { ID = 61, Type = jalnemex.strategy.entity.EntityType.TrainingCenter, Level = 0, EntityState = jalnemex.strategy.entity.EntityStateType.Idle });
			// The training model has to be set up after both buildings exist, because it was
			// created at start-up before they were added.
			Run<jalnemex.strategy.entity.trainingCenter.controller.InitializeTrainingCenterModelCommand>();
			var gunner = new jalnemex.strategy.army.UnitTypeData { EntityType = jalnemex.strategy.entity.EntityType.Gunner, Level = 0 };
			// The gunner's unit data is added to the repository before its ID is used in the
			// training requests below.
			Get<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.army.UnitTypeData, jalnemex.strategy.entity.EntityType>>().Add(gunner);
			var train = Get<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRequestSignal>();
			train.Dispatch(new List<int> { gunner.ID, gunner.ID });
			// Finishes the first two gunners, so only the third, requested afterwards, stays in
			// the queue.
			Get<jalnemex.strategy.entity.trainingCenter.ConfirmFinishNowTrainTroopsSignal>().Dispatch();
			train.Dispatch(new List<int> { gunner.ID });
			Get<UIControllerNew>().Show(UserInterfaceStateType.TrainingCenter);
			player.Frames(2);
			return Opened("HomeSite", UserInterfaceStateType.TrainingCenter).transform;
		}

		/// <summary>Runs an entity menu's action, as its button does, and gives the screen it opens.</summary>
		private Transform MenuAction(EntityActionType action, UserInterfaceStateType opens)
		{
			Get<PerformEntityMenuActionSignal>().Dispatch(action);
			player.Frames(2);
			return Opened("HomeSite", opens).transform;
		}

		/// <summary>
		/// The multiplayer side of battle selection shows the match price, the trophies and whether
		/// finding a match is possible, and the single-player side shows the stars. Find match
		/// takes the 50 gold and loads the battle site.
		/// </summary>
		[Fact]
		public void TheBattleSelectionShowsTheMatchPriceTrophiesAndStarsAndFindMatchPaysAndAttacks()
		{
			// Another player's install, whose base is the opponent found.
			StartGame();
			// The first install's base is saved to the shared server, so the second install, which
			// the rest of the test uses, has an opponent to find.
			StartGame(player.Server);
			var gold = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Gold];
			var before = gold.Amount;
			Get<jalnemex.strategy.player.PlayerModel>().League.Trophies = 7;

			Get<UIControllerNew>().Show(UserInterfaceStateType.BattleSelection);
			player.Frames(2);

			var screen = Opened("HomeSite", UserInterfaceStateType.BattleSelection).transform;
			var multi = screen.Find("MultiplayerView");
			Assert.Equal("50", Text(multi, "FindMatchCost"));
			Assert.Equal("7", Text(multi, "TrophiesCount"));
			Assert.True(multi.Find("EnabledFindMatch").gameObject.activeSelf);
			var single = screen.Find("SinglePlayerView");
			// The total comes from the single-player service, so the text must read 0 collected
			// out of whatever that service totals.
			Assert.Equal("0/" + Get<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleService>().GetTotalStars(), Text(single, "StarsCount"));
			Assert.True(single.Find("LootPanel").gameObject.activeSelf);

			Click(multi, "FindMatchButton");
			player.Frames(100);
			// The gold falls by exactly the 50 shown on the match price.
			Assert.Equal(before - 50, gold.Amount);
			Assert.NotNull(player.ContextOf("BattleSite"));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// A gold mine's menu offers Collect, Boost and Boost all. Boost opens a popup that charges
		/// the 10 rubies shown and creates the boost, after which the menu shows a countdown and no
		/// longer offers a paid boost.
		/// </summary>
		[Fact]
		public void TheEntityMenusBoostAsksToBoostTheSelectedMineAndItsButtonBuysTheBoost()
		{
			StartGame();
			var mine = Get<jalnemex.strategy.entity.EntityService>().GetFirstEntityID(jalnemex.strategy.entity.EntityType.GoldMine);
			var rubies = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby];
			var before = rubies.Amount;
			Tap(mine);
			player.Frames(15);
			var buttons = Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform.Find("_buttonContainer");
			Assert.Equal(new[] { "Collect", "Boost", "Boost all" }, new[] { 3, 4, 5 }.Select(i => Text(buttons.GetChild(i), "ActionText")));
			Assert.Equal("10", Text(buttons.GetChild(4), "_costPanel/_costAmount"));
			buttons.GetChild(4).GetComponent<Button>().onClick.Invoke();
			player.Frames(2);

			var popup = Opened("HomeSite", UserInterfaceStateType.EntityBoost).transform;
			Assert.Equal("Boost", Text(popup, "headerText"));
			Assert.Equal("10", Text(popup, "boostButtonText"));
			Assert.StartsWith("Boost the Gold Mine production speed by 2x for ", Text(popup, "descriptionText"));
			Click(popup, "boostButton");
			Assert.Equal(before - 10, rubies.Amount);
			// The boost service now holds a recent boost for the mine's entity ID.
			Assert.NotNull(Get<jalnemex.strategy.entity.boost.BoostService>().GetRecentBoostModelByID(mine));
			Assert.DoesNotContain(UserInterfaceStateType.EntityBoost, Get<UIData>().ActivePopups);

			// The boosted mine's menu counts the boost down on its button (a day's, its seconds left a float), which takes no second boost.
			player.Frames(2);
			var boost = buttons.GetChild(3);
			// The boost lasts a day, but the time left is a float that drops just under a day
			// after a frame, so the text is allowed to start either with "23h" or "1d".
			Assert.Matches("^(23h|1d)", Text(boost, "_timeLeftText"));
			Assert.False(boost.Find("_costPanel").gameObject.activeSelf);
			Assert.False(boost.GetComponent<Button>().interactable);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// After registration, changing the password needs the current one to match and the new one
		/// to be typed twice. The forced account popup leads to the login, where the old password
		/// fails and the new one logs in and reloads the game.
		/// </summary>
		[Fact]
		public void TheAccountScreensChangeTheAccountsPasswordAndLogInWithItWhichReloadsTheGame()
		{
			StartGame();
			var profile = Get<PlayerProfileModel>();
			profile.Email = "player@example.org";
			profile.Password = "secret";
			// Registers the profile's email and password through the HTTP signal, so that later
			// password checks have something to compare with.
			Get<jalnemex.strategy.http.HttpRegister>().Dispatch();
			player.Frames(3);
			var ui = Get<UIControllerNew>();

			// The account's data: the current password must match and the new one be repeated.
			ui.Show(UserInterfaceStateType.ChangeAccountData);
			player.Frames(2);
			var change = Opened("HomeSite", UserInterfaceStateType.ChangeAccountData).GetComponent<ChangeAccountDataView>();
			Assert.Equal("player@example.org", change.Email.text);
			Action<string> submit = current => { change.CurrentPassword.text = current; change.SubmitButton.onClick.Invoke(); };
			change.Password.text = change.PasswordRe.text = "new";
			// With a wrong current password the submit is refused and the profile's password stays
			// unchanged.
			submit("wrong");
			Assert.Equal("secret", profile.Password);
			submit("secret");
			player.Frames(3);
			Assert.Equal("new", profile.Password);
			Assert.DoesNotContain(UserInterfaceStateType.ChangeAccountData, Get<UIData>().ActivePopups);

			// The forced account popup offers the login bonus; "have an account" opens the login.
			ui.Show(UserInterfaceStateType.ForceCreateAccount);
			player.Frames(2);
			var force = Opened("HomeSite", UserInterfaceStateType.ForceCreateAccount).transform;
			Assert.Equal("+" + Get<Config>().General.LoginBonus, Text(force, "LoginBonus"));
			Click(force, "HaveAccountButton");
			player.Frames(2);
			// The login popup replaces the forced account popup, leaving Login as the only open
			// popup.
			Assert.Equal(new[] { UserInterfaceStateType.Login }, Get<UIData>().ActivePopups);
			var login = Opened("HomeSite", UserInterfaceStateType.Login).GetComponent<LoginView>();
			login.Email.text = "player@example.org";
			login.Password.text = "secret";
			login.LoginButton.onClick.Invoke();
			player.Frames(3);
			// The old password is rejected after the change: the Login popup stays open and its
			// loader turns off again.
			Assert.Contains(UserInterfaceStateType.Login, Get<UIData>().ActivePopups);
			Assert.False(login.Loader.activeSelf);
			login.Password.text = "new";
			login.LoginButton.onClick.Invoke();
			player.Frames(300);
			// A successful login reloads the game, so both contexts start a second time.
			Assert.Equal(new[] { "MainContext", "HomeSiteContext", "MainContext", "HomeSiteContext" }, player.StartedContexts);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// Gaining 420 trophies and calibrating enters Bronze II. My League shows the promotion and
		/// its bonus coins first, and the okay button then reveals the top panel with the trophy
		/// range and the next league. The info button shows the list of leagues.
		/// </summary>
		[Fact]
		public void MyLeagueShowsAPendingPromotionWhichEntersTheNextLeagueThenItsTopAndItsLevels()
		{
			StartGame();
			var league = Get<jalnemex.strategy.player.PlayerModel>().League;
			Get<jalnemex.strategy.league.AddTrophiesSignal>().Dispatch(420);
			Get<jalnemex.strategy.league.LeagueService>().Calibrate();

			Get<UIControllerNew>().Show(UserInterfaceStateType.MyLeague);
			player.Frames(2);

			var screen = Opened("HomeSite", UserInterfaceStateType.MyLeague).transform;
			Assert.True(screen.Find("Promotion").gameObject.activeSelf);
			Assert.Equal("You've been promoted!", Text(screen, "Promotion/PromotionText"));
			Assert.Equal("League level: Bronze II", Text(screen, "Promotion/LeagueName"));
			Assert.Equal("+1 000", Text(screen, "Promotion/BonusCoins"));
			// After calibration the player's league is already Bronze II and no further promotion
			// is pending.
			Assert.Equal(jalnemex.strategy.league.LeagueAddress.Get(jalnemex.strategy.league.LeagueType.Bronze, 2), league.Current);
			Assert.True(league.Next.Empty);

			Click(screen, "OkButton");
			Assert.False(screen.Find("Promotion").gameObject.activeSelf);
			Assert.Equal("Bronze II", Text(screen, "TopPanel/LeagueName"));
			// Bronze II covers 400 to 499 trophies, which is where the 420 trophies fall.
			Assert.Equal("400 - 499", Text(screen, "TopPanel/LeagueRankRange"));
			Assert.Equal("Bronze I", Text(screen, "TopPanel/NextLeagueName"));
			Click(screen, "InfoButton");
			Assert.Equal("Bronze", Text(screen, "LeaguesPanel/Bronze/Name"));
			Assert.True(screen.Find("LeaguesPanel/Bronze/DivisionText").gameObject.activeSelf);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// A gold purchase larger than the gold held, by 100, offers the item inventory. Accepting
		/// opens the item shop on its gold tab with gold packs.
		/// </summary>
		[Fact]
		public void AGoldPurchaseShortOfGoldOffersTheInventoryWhoseAcceptOpensTheItemShopsGoldTab()
		{
			StartGame();
			var gold = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Gold];

			Get<jalnemex.strategy.purchases.controller.PurchaseController>().Purchase(new Purchase(jalnemex.strategy.currency.CurrencyType.Gold, gold.Amount + 100));
			player.Frames(2);
			// The purchase controller opens ItemInventoryConfirmation in place of buying, and its
			// accept button replaces that popup with the item shop.
			Click(Opened("HomeSite", UserInterfaceStateType.ItemInventoryConfirmation).transform, "AcceptButton");
			player.Frames(2);

			Assert.Equal(new[] { UserInterfaceStateType.ItemShop }, Get<UIData>().ActivePopups);
			var shop = Opened("HomeSite", UserInterfaceStateType.ItemShop).transform;
			Assert.True(shop.Find("GoldFill").gameObject.activeSelf && shop.Find("ResourcePanel").gameObject.activeSelf);
			Assert.False(shop.Find("WaterFill").gameObject.activeSelf);
			// The gold's storage and production.
			Assert.True(shop.Find("AdditionalDescriptionPanel").gameObject.activeSelf);
			// "containter" is the object's actual name in the shop hierarchy and must be spelled
			// this way for Find to work.
			var items = shop.Find("ResourcePanel/Inventory/containter");
			Assert.Equal("Small gold pack", Text(items.GetChild(0), "NameText"));
			Assert.True(items.GetChild(0).Find("BuyButton").gameObject.activeSelf);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The layout editor has one panel per building, obstacle and decoration type, but none for
		/// troops, and a panel's button adds that entity to the default layout.
		/// </summary>
		[Fact]
		public void TheLayoutEditScreenListsTheBuildingsWhosePanelsAddThemToTheDefaultLayout()
		{
			StartGame();
			// Loads the "Test" scene additively, so its context can load the layout editor without
			// unloading the running game.
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Test", UnityEngine.SceneManagement.LoadSceneMode.Additive);
			player.Frames(10);

			((MVCSContext)player.ContextOf("Test")).injectionBinder.GetInstance<jalnemex.strategy.scene.editDefaultLayout.LoadEditDefaultLayoutSignal>().Dispatch();
			player.Frames(100);

			// A panel a building, obstacle and decoration type, none for troops; obstacles show their name.
			var entities = ((MVCSContext)player.ContextOf("EditDefaultLayout")).injectionBinder.GetInstance<jalnemex.strategy.entity.EntitySetModel>();
			var panels = Opened("EditDefaultLayout", UserInterfaceStateType.LayoutEdit).transform.Find("_content");
			// Reads the panel's private _entityType field by reflection so that panels can be
			// keyed by entity type. ToDictionary throws if two panels share a type, so the test
			// also requires a single panel per type.
			var type = typeof(jalnemex.strategy.scene.userInterface.siteEdit.EntityPanel).GetField("_entityType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			var byType = Enumerable.Range(0, panels.childCount).Select(panels.GetChild).ToDictionary(p => (jalnemex.strategy.entity.EntityType)type.GetValue(p.GetComponent<jalnemex.strategy.scene.userInterface.siteEdit.EntityPanel>()));
			Assert.False(byType.ContainsKey(jalnemex.strategy.entity.EntityType.Gunner));
			Assert.Equal("Tree1", Text(byType[jalnemex.strategy.entity.EntityType.Tree1], "Name"));
			var count = entities.EntityInstances.Count;

			Click(byType[jalnemex.strategy.entity.EntityType.GoldMine], "Button");
			Assert.Equal(count + 1, entities.EntityInstances.Count);
			// The new entity is expected to be the last entry of EntityInstances.Values, which
			// relies on the dictionary returning the added entry last.
			Assert.Equal(jalnemex.strategy.entity.EntityType.GoldMine, entities.EntityInstances.Values.Last().Type);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The laboratory lists its researches, and a research's upgrade popup shows the price and
		/// starts it. Closing the upgrade popup also closes the laboratory, and reopening it shows
		/// the research in progress.
		/// </summary>
		[Fact]
		public void TheLaboratoryListsItsResearchesWhoseUpgradePopupPricesAndStartsOne()
		{
			var water = StartWithALaboratory();
			var before = water.Amount;

			var lab = MenuAction(EntityActionType.Research, UserInterfaceStateType.ResearchLaboratory);
			// No research is running yet, so the progress view is hidden.
			Assert.False(lab.Find("_progressView").gameObject.activeSelf);
			Click(lab.Find("_contentTransform").GetChild(0), "_researchButton");
			player.Frames(2);

			var upgrade = Opened("HomeSite", UserInterfaceStateType.ResearchUpgrade).transform;
			Assert.Equal("Research to Level 1", Text(upgrade, "headerText"));
			Assert.Equal("100", Text(upgrade, "researchButtonText"));
			Click(upgrade, "researchButton");
			// Starting the research costs the 100 water shown on the button.
			Assert.Equal(before - 100, water.Amount);
			Assert.True(Get<jalnemex.strategy.entity.laboratory.ResearchService>().IsAnyLaboratoryResearching());
			// Closed, the upgrade closes the laboratory too (back to the entity menu); opened again, it shows the research in progress.
			Click(upgrade, "closeButton");
			Assert.Equal(new[] { UserInterfaceStateType.EntityMenu }, Get<UIData>().ActivePopups);
			// Reopening the laboratory shows the progress view for the research that is running.
			Assert.True(MenuAction(EntityActionType.Research, UserInterfaceStateType.ResearchLaboratory).Find("_progressView").gameObject.activeSelf);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The home screen's level panel shows experience against the amount needed for the next
		/// level. It updates on a level-up and raises its canvas's sorting during the level-up
		/// animation.
		/// </summary>
		[Fact]
		public void TheHomeScreensLevelPanelFollowsTheExperienceAndTheLevelUp()
		{
			StartGame();
			Get<PlayerProfileModel>().Name = "Rex";
			// Switches to Menu and back home so the level panel is built while the profile name is
			// already "Rex".
			Get<UIControllerNew>().Switch(UserInterfaceStateType.Menu);
			Get<UIControllerNew>().Switch(UserInterfaceStateType.Home);
			player.Frames(2);
			var panel = Opened("HomeSite", UserInterfaceStateType.Home).transform.Find("LevelPanel");
			Assert.Equal("0/30", Text(panel, "_experienceText"));
			Assert.Equal("Rex", Text(panel, "_nameText"));

			// 40 experience: level 2, 10 of its 70; the level-up lifts the panel for its animation.
			Get<jalnemex.strategy.experience.AddExperienceSignal>().Dispatch(40);
			Assert.Equal("2", Text(panel, "_levelText"));
			Assert.Equal("10/70", Text(panel, "_experienceText"));
			Assert.True(panel.Find("_canvas").GetComponent<Canvas>().overrideSorting);
			// Five frames of one second each let the level-up animation finish, after which
			// overrideSorting is turned off again.
			player.Frames(5, 1f);
			Assert.False(panel.Find("_canvas").GetComponent<Canvas>().overrideSorting);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The laboratory's last entry opens troop research, with one panel per troop priced for
		/// its next level. A troop's upgrade popup charges that price in water and starts the
		/// research.
		/// </summary>
		[Fact]
		public void TheLaboratorysTroopResearchListsTheTroopsWhoseUpgradePopupStartsTheirResearch()
		{
			var water = StartWithALaboratory();
			var before = water.Amount;
			var gunner = new jalnemex.strategy.army.UnitTypeData { EntityType = jalnemex.strategy.entity.EntityType.Gunner, Level = 0 };
			Get<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.army.UnitTypeData, jalnemex.strategy.entity.EntityType>>().Add(gunner);

			var lab = MenuAction(EntityActionType.Research, UserInterfaceStateType.ResearchLaboratory).Find("_contentTransform");
			// Troop research is assumed to be the last child of the laboratory's content.
			Click(lab.GetChild(lab.childCount - 1), "_researchButton");
			player.Frames(2);

			// A panel a troop: the gunner, unlocked, priced for its next level.
			var troops = Opened("HomeSite", UserInterfaceStateType.ArmyResearch).transform;
			Assert.Equal("100", Text(troops, "Troop0/_unlockedPanel/_priceTextField"));
			Click(troops, "Troop0/_troopButton");
			player.Frames(2);
			var upgrade = Opened("HomeSite", UserInterfaceStateType.ArmyEntityUpgrade).transform;
			Assert.Equal("100", Text(upgrade, "_upgradeCurrencyPrice"));
			Click(upgrade, "_upgradeButton");
			Assert.Equal(before - 100, water.Amount);
			Assert.True(Get<jalnemex.strategy.entity.laboratory.ResearchService>().IsAnyLaboratoryResearching());
			Assert.DoesNotContain(UserInterfaceStateType.ArmyEntityUpgrade, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// With the tutorial enabled in the config, the home site opens the character dialog. A
		/// background click moves to the next line, and a click on the last line closes the dialog
		/// while the tutorial stays active.
		/// </summary>
		[Fact]
		public void TheTutorialsCharacterDialogShowsItsLinesAndItsClickMovesToTheNextThenCloses()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			// Starts its own install without StartGame, because the config has to change between
			// the first frame and the rest of start-up. No announcements are recorded here.
			player = new GamePlayer(printed.Add);
			// The config turns the tutorial on as it loads; the base's load then starts the missions.
			player.Run(1);
			((MVCSContext)player.ContextOf("Loading")).injectionBinder.GetInstance<Config>().General.TutorialActive = true;
			player.Frames(300);

			var dialog = Opened("HomeSite", UserInterfaceStateType.CharacterDialog).transform;
			Assert.Equal("Welcome, commander!", Text(dialog, "TutorialDialogPanel/DialogText"));
			Click(dialog, "BackgroundButton");
			Assert.Equal("What is your name?", Text(dialog, "TutorialDialogPanel/DialogText"));
			Click(dialog, "BackgroundButton");
			Assert.DoesNotContain(UserInterfaceStateType.CharacterDialog, Get<UIData>().ActivePopups);
			Assert.True(Get<jalnemex.strategy.missions.Tutorial>().Active);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// A troop's info popup, opened for the selected troop type, shows its name with the level
		/// plus one and builds one image, statistics and description panel.
		/// </summary>
		[Fact]
		public void ATroopsInfoShowsItsNameLevelAndItsImagePanel()
		{
			StartGame();

			// As the training center's info button opens it.
			Get<jalnemex.strategy.army.controller.SelectArmyTroopTypeSignal>().Dispatch(jalnemex.strategy.entity.EntityType.Gunner);
			Get<UIControllerNew>().Show(UserInterfaceStateType.ArmyEntityInfo);
			player.Frames(2);

			var info = Opened("HomeSite", UserInterfaceStateType.ArmyEntityInfo).transform;
			Assert.Equal("Gunner Level 1", Text(info, "entityHeaderText"));
			Assert.Equal(1, info.Find("_imagePanelsParent").childCount);
			Assert.Equal(1, info.Find("_statisticPanelsParent").childCount);
			Assert.Equal(1, info.Find("_descriptionPanelsParent").childCount);
			Click(info, "closeButton");
			Assert.Empty(Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// The army tab shows the camp's used space against its capacity, followed by a panel for
		/// the trained troops and then one for the queued troops.
		/// </summary>
		[Fact]
		public void TheTrainingCentersArmyTabShowsTheTrainedTroopsThenTheQueueAndTheCampsRoom()
		{
			StartGame();
			var center = OpenTrainingCenterWithTwoGunnersTrainedAndOneQueued();
			Click(center, "ArmyButton");

			var army = center.Find("ArmyPanel");
			// Only the two trained gunners take up camp space out of 10. The queued one does not
			// count yet.
			Assert.Equal("2/10", Text(army, "_capacityTextField"));
			var panels = army.Find("_troopContentTransform");
			// The last two panels are the trained group (x2) followed by the queue (x1).
			Assert.Equal("x2", Text(panels.GetChild(panels.childCount - 2), "_troopCountTextField"));
			Assert.Equal("x1", Text(panels.GetChild(panels.childCount - 1), "_troopCountTextField"));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
		/// <summary>
		/// Pressing a queued troop's remove button cancels the training and refunds its water.
		/// </summary>
		[Fact]
		public void TheTrainingQueueListsTheQueuedTroopsWhoseRemoveButtonCancelsAndRefundsThem()
		{
			StartGame();
			var water = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Water];

			var items = OpenTrainingCenterWithTwoGunnersTrainedAndOneQueued().Find("TrainPanel/Queue/ContentTransform");
			var before = water.Amount;
			Assert.Equal(1, items.childCount);
			// The remove control is a RepeatableClickButton, so a click is simulated as a pointer
			// down and a pointer up with no event data, just as a press would.
			var remove = items.GetChild(0).Find("_repeatableRemoveClickButton").GetComponent<RepeatableClickButton>();
			remove.OnPointerDown(null);
			remove.OnPointerUp(null);

			// Only a refund is required, shown by the water rising, not any exact amount.
			Assert.True(water.Amount > before);
			Assert.Equal(0, Get<jalnemex.strategy.services.ContractService>().GetTroopContractsCount());
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		// --- The other screens and the VIP views ---

		[Fact]
		public void TheShieldShopSellsAShieldThroughItsConfirmationAndThenShowsItCoolingDown()
		{
			StartGame();
			Get<Config>().General.RubyConfirmationThreshold = 1;
			var shields = Get<jalnemex.strategy.shield.ShieldSetModel>();
			var rubies = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby];
			// As the shield panel's shop button opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.ShopShield);
			player.Frames(2);

			// One card a purchasable shield, each buyable while no shield was bought.
			var shop = Opened("HomeSite", UserInterfaceStateType.ShopShield).transform;
			var offered = shields.GetPurchasableShieldDescriptions().ToList();
			// Card i must be active exactly when i is below the number of offered shields.
			Assert.Equal(new[] { 0, 1, 2 }.Select(i => i < offered.Count), new[] { 0, 1, 2 }.Select(i => shop.Find("Card" + i).gameObject.activeSelf));
			// The day shield: its purchase starts its cooldown.
			var card = shop.Find("Card1");
			Assert.Equal(offered[1].Type, card.GetComponent<ShopShieldButton>().Type);
			Assert.True(card.Find("Background").gameObject.activeSelf);

			Click(card, "_purchaseButton");
			player.Frames(2);
			var before = rubies.Amount;
			Click(Opened("HomeSite", UserInterfaceStateType.Confirmation).transform, "confirmButton");
			player.Frames(2);

			// The charge is the described price of the offered shield, read from the shield model
			// and not from the card.
			Assert.Equal(before - offered[1].Price, rubies.Amount);
			Assert.NotNull(shields.GetShieldPurchaseModelByType(offered[1].Type));
			// Once the shield is bought, the card's background turns off.
			Assert.False(card.Find("Background").gameObject.activeSelf);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// With a one-day shield active, the attack warning gives the shield time lost by
		/// attacking. The shield info shows the active shield and the guard description, and
		/// removing the shield starts the guard phase at the next shield tick.
		/// </summary>
		[Fact]
		public void TheAttackWarningTellsTheShieldsPenaltyAndTheShieldInfoShowsTheShieldAndRemovesIt()
		{
			StartGame();
			var shields = Get<jalnemex.strategy.shield.ShieldSetModel>();
			Get<jalnemex.strategy.shield.SelectShieldTypeSignal>().Dispatch(jalnemex.strategy.shield.ShieldType.OneDayShield);
			// Selecting a type and confirming buys the shield directly, without the shop.
			Get<jalnemex.strategy.shield.ConfirmSelectedShieldTypePurchaseSignal>().Dispatch();
			var ui = Get<UIControllerNew>();

			// As the multiplayer battle selection's shield button opens it: the first attack costs the first penalty.
			ui.Show(UserInterfaceStateType.ShieldActive);
			player.Frames(2);
			var warning = Opened("HomeSite", UserInterfaceStateType.ShieldActive).transform;
			// The first attack costs the first penalty step, 3 hours.
			Assert.Equal("Attacking will reduce your shield by 3h!", warning.Find("description").GetComponent<TextMeshProUGUI>().text);
			Click(warning, "CancelButton");
			Assert.DoesNotContain(UserInterfaceStateType.ShieldActive, Get<UIData>().ActivePopups);

			// As the shield panel's shield button opens it.
			ui.Show(UserInterfaceStateType.ShieldInfo);
			player.Frames(2);
			var info = Opened("HomeSite", UserInterfaceStateType.ShieldInfo).transform;
			Func<string, string> text = name => info.Find(name).GetComponent<TextMeshProUGUI>().text;
			Assert.Equal("Shield Active", text("_headerText"));
			Assert.True(info.Find("_activeShieldTransform").gameObject.activeSelf);
			Click(info, "_nextButton");
			Assert.Equal(Get<ShieldInfoSetModel>().GetShieldInfoDescription(jalnemex.strategy.shield.ShieldStateType.Guard).LongInfo, text("_descriptionText"));

			// Removing the shield ends it: at the next shield second the guard that follows a shield begins.
			Click(info, "_removeButton");
			// Removal brings the time left to zero or below, but the state only changes at the
			// next one-second tick.
			Assert.True(shields.ShieldInstance.TimeLeft <= TimeSpan.Zero);
			player.Frames(1, 1f);
			Assert.Equal(jalnemex.strategy.shield.ShieldStateType.Guard, shields.ShieldInstance.ShieldStateType);
			Assert.Equal("Guard Active", text("_headerText"));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Settings shows the logged-out panel when there is no email. The change-name button
		/// alerts below headquarters level 4 and again when no changes are left, and otherwise
		/// opens the name popup. Saving a profile with an email switches to the logged-in panel.
		/// </summary>
		[Fact]
		public void TheSettingsShowTheAccountAndLetTheNameChangeFromHeadquartersLevelFourWhileChangesAreLeft()
		{
			StartGame();
			var alerts = new List<jalnemex.strategy.alerts.AlertMessageType>();
			Get<jalnemex.strategy.alerts.ConstructAlertMessageSignal>().AddListener((type, args) => alerts.Add(type));
			var profile = Get<PlayerProfileModel>();
			profile.Email = null;
			// As the home screen's settings button opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.Settings);
			player.Frames(2);

			var settings = Opened("HomeSite", UserInterfaceStateType.Settings).transform;
			Assert.True(settings.Find("LoggedOutPanel").gameObject.activeSelf);
			Assert.False(settings.Find("LoggedInPanel").gameObject.activeSelf);
			var changeName = settings.Find("ChangeNameButton").GetComponent<Button>();
			changeName.onClick.Invoke();
			// The headquarters starts below level 4, so the first press only raises this alert.
			Assert.Equal(new[] { jalnemex.strategy.alerts.AlertMessageType.NameChangeAvailableAtHQLevel5 }, alerts);

			var headquarters = Get<jalnemex.strategy.entity.EntitySetModel>().EntityInstances.Values.First(e => e.Type == jalnemex.strategy.entity.EntityType.Headquarters);
			headquarters.Level = 4;
			// Setting the count to the maximum makes the limit alert the next outcome once the
			// level allows a change.
			profile.NameSetCount = profile.MaxNameChangeCount;
			changeName.onClick.Invoke();
			Assert.Equal(jalnemex.strategy.alerts.AlertMessageType.NameChangeLimitReached, alerts.Last());
			profile.NameSetCount = 0;
			changeName.onClick.Invoke();
			Assert.Contains(UserInterfaceStateType.PlayerName, Get<UIData>().ActivePopups);

			// Saving the profile with an email shows the logged-in panel.
			profile.Email = "rex@example.com";
			// Saving the profile refreshes the settings view already open, without reopening the
			// popup.
			Get<jalnemex.strategy.playerProfile.controller.SavePlayerProfileModelSignal>().Dispatch();
			Assert.True(settings.Find("LoggedInPanel").gameObject.activeSelf);
			Assert.EndsWith("email: rex@example.com", settings.Find("Description").GetComponent<TextMeshProUGUI>().text);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// The profile popup shows the name, the league with its division, and the current
		/// trophies, best trophies and attacks won.
		/// </summary>
		[Fact]
		public void TheProfileShowsTheLeagueWithItsDivisionTheTrophiesAndTheStatistics()
		{
			StartGame();
			Get<jalnemex.strategy.league.AddTrophiesSignal>().Dispatch(1200);
			// 1200 then -200 leaves 1000 trophies, while the best stays 1200, which the popup
			// formats as "1 000" and "1 200".
			Get<jalnemex.strategy.league.AddTrophiesSignal>().Dispatch(-200);
			Get<jalnemex.strategy.StatisticsModel>().AttacksWon = 3;

			// As the home screen's profile button opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.Profile);
			player.Frames(2);

			var profile = Opened("HomeSite", UserInterfaceStateType.Profile).transform;
			Func<string, string> text = name => profile.Find(name).GetComponent<TextMeshProUGUI>().text;
			Assert.Equal(Get<PlayerProfileModel>().Name, text("_nameText"));
			Assert.Equal("Bronze III", text("_leagueNameText"));
			Assert.Equal(new[] { "1 000", "1 200", "3" }, new[] { text("_trophiesText"), text("_bestTrophiesText"), text("_attacksWonText") });
			Click(profile, "CloseButton");
			Assert.Empty(Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// VIP home shows the level and "Inactive". Its add-points button opens one panel per point
		/// pack, and a confirmed pack is used at once, raising the level and opening the level-up
		/// popup.
		/// </summary>
		[Fact]
		public void TheVipHomesAddButtonOpensThePointsWhoseBoughtPackIsUsedAtOnceAndShowsTheLevelReached()
		{
			StartGame();
			Get<Config>().General.RubyConfirmationThreshold = 1;
			var vip = Get<jalnemex.strategy.vip.VipStatusModel>();
			var service = Get<jalnemex.strategy.vip.VipService>();
			// As the VIP status panel opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.VipHome);
			player.Frames(2);

			var home = Opened("HomeSite", UserInterfaceStateType.VipHome).transform;
			Assert.Equal(vip.Level.ToString(), home.Find("level").GetComponent<TextMeshProUGUI>().text);
			Assert.Equal("Inactive", home.Find("timeLeft").GetComponent<TextMeshProUGUI>().text);
			Click(home, "addPointsButton");
			player.Frames(2);

			// One panel a pack; buying one (confirmed) adds its points at once, as no pack is in use.
			var packs = Opened("HomeSite", UserInterfaceStateType.VipPointPurchase).transform;
			var order = service.GetVipPointTypeOrder();
			// Pack i must be shown exactly when i is below the number of pack types the service
			// orders.
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }.Select(i => i < order.Count), new[] { 0, 1, 2, 3, 4 }.Select(i => packs.Find("Pack" + i).gameObject.activeSelf));
			var before = vip.CurrentPoints;
			var level = vip.Level;
			Click(packs, "Pack1/BuyButton");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.Confirmation).transform, "confirmButton");
			player.Frames(2);

			Assert.Equal(before + service.GetVipPointsInfoDescription(order[1]).Points, vip.CurrentPoints);
			// The stock of the bought pack type is 0 because the pack was used straight away and
			// not stored.
			Assert.Equal(0, vip.PointInventory[order[1]]);
			// The points raised the level, which the level-up popup shows.
			Assert.Equal(vip.Level.ToString(), Opened("HomeSite", UserInterfaceStateType.VipLevelUp).transform.Find("Description").GetComponent<TextMeshProUGUI>().text);
			Assert.True(vip.Level > level);
			// The close button of the points popup also closes VIP home.
			Click(packs, "CloseButton");
			Assert.DoesNotContain(UserInterfaceStateType.VipHome, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// A wall's menu offers row actions. The row upgrade asks for the row's total price, and
		/// its okay button raises every wall in the row and charges the gold.
		/// </summary>
		[Fact]
		public void TheWallRowUpgradeAsksTheRowsPriceAndItsOkUpgradesTheRow()
		{
			StartGame();
			var entities = Get<jalnemex.strategy.entity.EntitySetModel>();
			var gold = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Gold];
			var before = gold.Amount;
			Tap(8);
			player.Frames(15);
			var buttons = Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform.Find("_buttonContainer");
			Assert.Equal(new[] { "Select row", "Rotate row" }, new[] { 1, 2 }.Select(i => Text(buttons.GetChild(i), "ActionText")));
			Assert.Equal("Upgrade row", Text(buttons.GetChild(4), "_actionText"));
			// The row has to be selected before UpgradeRow, so that the upgrade covers walls 8, 9
			// and 10 and not only the tapped wall.
			Get<PerformEntityMenuActionSignal>().Dispatch(EntityActionType.SelectRow);

			Get<PerformEntityMenuActionSignal>().Dispatch(EntityActionType.UpgradeRow);
			player.Frames(2);

			var popup = Opened("HomeSite", UserInterfaceStateType.WallRowUpgrade).transform;
			Assert.Equal("Are you sure you want to upgrade walls for 300 gold!", popup.Find("description").GetComponent<TextMeshProUGUI>().text);
			Click(popup, "OkButton");
			Assert.All(new[] { 8, 9, 10 }, id => Assert.Equal(1, entities.EntityInstances[id].Level));
			// The gold falls by the 300 stated in the question, which is the price of the whole
			// row.
			Assert.Equal(before - 300, gold.Amount);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// In the train tab, pressing an unlocked troop adds a training contract and takes camp
		/// space, while a locked troop only alerts that a training center is needed.
		/// </summary>
		[Fact]
		public void TheTrainingCentersTroopsTabTrainsAnUnlockedTroopIntoTheQueueAndAlertsForALockedOne()
		{
			StartGame();
			// An army camp and the first troop unlocked, as a base with a training center has.
			Get<jalnemex.strategy.entity.EntitySetModel>().AddEntity(new jalnemex.strategy.entity.EntityMutableModel { ID = 100, Type = jalnemex.strategy.entity.EntityType.ArmyCamp, Level = 1, EntityState = jalnemex.strategy.entity.EntityStateType.Idle });
			Get<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.army.UnitTypeData, jalnemex.strategy.entity.EntityType>>().Add(new jalnemex.strategy.army.UnitTypeData { EntityType = jalnemex.strategy.entity.EntityType.Gunner });
			var alerts = new List<jalnemex.strategy.alerts.AlertMessageType>();
			Get<jalnemex.strategy.alerts.ConstructAlertMessageSignal>().AddListener((type, args) => alerts.Add(type));
			// As the training center's menu action opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.TrainingCenter);
			player.Frames(2);

			var tab = Opened("HomeSite", UserInterfaceStateType.TrainingCenter).transform.Find("TrainPanel");
			var capacity = tab.Find("_capacityTextField").GetComponent<TextMeshProUGUI>();
			// The capacity text is "taken/max", so the part before the slash is the space already
			// used.
			var taken = int.Parse(capacity.text.Split('/')[0]);
			// Only the first two troop panels are checked, and among the active ones one is
			// expected unlocked and one locked.
			var panels = Enumerable.Range(0, 2).Select(i => tab.Find("Troop" + i)).Where(t => t.gameObject.activeSelf).ToList();
			var open = panels.First(t => t.Find("_unlockedTroopPanel").gameObject.activeSelf);
			var locked = panels.First(t => t.Find("_lockedTroopPanel").gameObject.activeSelf);

			var press = open.Find("_repeatableTroopClickButton").GetComponent<RepeatableClickButton>();
			press.OnPointerDown(null);
			press.OnPointerUp(null);
			Assert.Equal(1, Get<jalnemex.strategy.services.ContractService>().GetTroopContractsCount());
			Assert.True(int.Parse(capacity.text.Split('/')[0]) > taken);

			Click(locked, "_lockedButton");
			Assert.Equal(new[] { jalnemex.strategy.alerts.AlertMessageType.TrainingCenterRequired }, alerts);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Using a stash gold pack that would go beyond the storages' capacity adds nothing. Its
		/// StorageConfirmation offers an upgrade, and accepting it selects a gold storage and opens
		/// its menu and upgrade popup.
		/// </summary>
		[Fact]
		public void AStashPackOverflowingTheStoragesAsksToUpgradeAndItsAcceptOpensTheLowestStoragesUpgrade()
		{
			StartGame();
			var gold = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Gold];
			var before = gold.Amount;
			// The item shop's gold tab, then a pack used from the inventory beyond the storages' room.
			Get<Selection>().SelectedStashCurrency = jalnemex.strategy.currency.CurrencyType.Gold;
			Get<jalnemex.strategy.playerStash.StashController>().ConfirmStashActivation(jalnemex.strategy.currency.CurrencyType.Gold, 1000000);
			player.Frames(2);

			// The gold amount is unchanged, so the overflowing pack was held back pending the
			// player's answer.
			Assert.Equal(before, gold.Amount);
			Click(Opened("HomeSite", UserInterfaceStateType.StorageConfirmation).transform, "AcceptButton");

			var storage = Get<jalnemex.strategy.entity.EntityService>().GetSelectedInstance();
			Assert.Equal(jalnemex.strategy.entity.EntityType.GoldStorage, storage.Type);
			Assert.Equal(new[] { UserInterfaceStateType.EntityMenu, UserInterfaceStateType.EntityUpgrade }, Get<UIData>().ActivePopups);
		}

		/// <summary>
		/// Answering No to the restore-save prompt hides its panel behind a loader, resets the
		/// profile and reloads the game.
		/// </summary>
		[Fact]
		public void TheRestoreSavePromptsNoResetsTheProfileBehindItsLoaderAndTheGameReloads()
		{
			StartGame();
			// As the profile's handshake opens it for a returning player.
			Get<UIControllerNew>().Show(UserInterfaceStateType.RestoreSave);
			player.Frames(2);

			var prompt = Opened("HomeSite", UserInterfaceStateType.RestoreSave).transform;
			Click(prompt, "NoButton");
			Assert.True(prompt.Find("Loader").gameObject.activeSelf);
			Assert.False(prompt.Find("Panel").gameObject.activeSelf);
			player.Frames(300);
			Assert.Equal(new[] { "MainContext", "HomeSiteContext", "MainContext", "HomeSiteContext" }, player.StartedContexts);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Accepting the privacy notice sets PrivacyAccepted in ApplicationModel and closes the
		/// notice.
		/// </summary>
		[Fact]
		public void ThePrivacyNoticesAcceptRecordsTheAcceptanceAndClosesIt()
		{
			StartGame();
			var application = Get<ApplicationModel>();
			application.PrivacyAccepted = false;
			// As the account creation's policy link opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.Privacy);
			player.Frames(2);

			Click(Opened("HomeSite", UserInterfaceStateType.Privacy).transform, "AcceptButton");
			Assert.True(application.PrivacyAccepted);
			Assert.Empty(Get<UIData>().ActivePopups);
		}

		/// <summary>
		/// The currency shop shows the store's packs, with the price reading "Loading" while no
		/// store price is available. A card's purchase then credits no rubies.
		/// </summary>
		[Fact]
		public void TheCurrencyShopOffersTheStoresPacksWhoseCardOnADeviceWithoutTheStoreCreditsNothing()
		{
			StartGame();
			var rubies = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Ruby];
			var before = rubies.Amount;
			// As the shop menu's currency button opens it.
			Get<UIControllerNew>().Show(UserInterfaceStateType.ShopCurrency);
			player.Frames(2);

			var shop = Opened("HomeSite", UserInterfaceStateType.ShopCurrency).transform;
			// Only one pack is offered, so the second slot is hidden.
			Assert.False(shop.Find("Pack1").gameObject.activeSelf);
			Func<string, string> text = name => shop.Find("Pack0/" + name).GetComponent<TextMeshProUGUI>().text;
			Assert.Equal(new[] { "Pile of Rubies", "500", "Loading" }, new[] { text("_name"), text("_value"), text("_cost") });
			Click(shop, "Pack0/_purchaseButton");
			player.Frames(10);
			Assert.Equal(before, rubies.Amount);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// On the tutorial's home screen the attack button stays hidden until
		/// ShowAttackButtonSignal. The settings button opens Settings, and the attack button opens
		/// battle selection.
		/// </summary>
		[Fact]
		public void TheTutorialHomeShowsItsAttackButtonOnceTheTutorialRevealsItAndOpensTheSettings()
		{
			StartGame();
			// The flag is cleared before the Switch so the screen is built with the attack button
			// hidden.
			Get<jalnemex.strategy.missions.Tutorial>().ShowAttackButton = false;
			// As the home site's load switches to it while the tutorial runs.
			Get<UIControllerNew>().Switch(UserInterfaceStateType.TutorialHome);
			player.Frames(2);

			var home = Opened("HomeSite", UserInterfaceStateType.TutorialHome).transform;
			Assert.False(home.Find("AttackButton").gameObject.activeSelf);
			Get<ShowAttackButtonSignal>().Dispatch();
			Assert.True(home.Find("AttackButton").gameObject.activeSelf);
			Click(home, "SettingsButton");
			Assert.Equal(new[] { UserInterfaceStateType.Settings }, Get<UIData>().ActivePopups);
			Click(home, "AttackButton");
			Assert.Contains(UserInterfaceStateType.BattleSelection, Get<UIData>().ActivePopups);
		}

		/// <summary>
		/// Changing the name completes the first Profile quest, which the missions list shows under
		/// the completed category. A reward button opens and closes the reward window, and
		/// collecting grants 20 experience and shows the completed screen.
		/// </summary>
		[Fact]
		public void TheMissionsListACompletedQuestUnderCompletedWhoseCollectGivesItsRewardAndShowsIt()
		{
			StartGame();
			var quests = Get<jalnemex.strategy.missions.Quests>();
			var task = quests.Categories["Profile"][0].ActiveTask;
			// A name change through the signal is what completes this quest's task.
			Get<jalnemex.strategy.playerProfile.controller.ChangePlayerNameSignal>().Dispatch("Ayla");
			var experience = Get<jalnemex.strategy.experience.ExperienceSetModel>().Experience;

			quests.OpenMissionScreen(MissionTabType.BaseQuests);
			player.Frames(2);

			var missions = Opened("HomeSite", UserInterfaceStateType.Missions).transform;
			// It opens on its list, under its tabs' names; a row's reward window opens and closes on its own.
			Assert.Equal(new[] { "Quests", "Daily", "Special", "VIP" }, new[] { "Base", "Daily", "Special", "Vip" }.Select(tab => Text(missions, tab + "QuestsTab/Text")));
			Assert.False(missions.Find("RewardsScreen").gameObject.activeSelf);
			Assert.False(missions.Find("CompletedScreen").gameObject.activeSelf);
			var content = missions.Find("Content");
			var rows = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).ToList();
			// The completed category is found by its header text, and the completed task is
			// expected on the very next row.
			var completed = rows.FindIndex(t => t.name == "MissionCategory(Clone)" && t.Find("Name").GetComponent<TextMeshProUGUI>().text == MissionsView.CompletedCategoryId);
			Assert.Equal(task.Name, rows[completed + 1].Find("TaskName").GetComponent<TextMeshProUGUI>().text);
			// The first row with an active reward button is used, since any reward window is
			// enough for this check.
			Click(rows.First(row => row.Find("RewardButton")?.gameObject.activeSelf == true), "RewardButton");
			Assert.True(missions.Find("RewardsScreen").gameObject.activeSelf);
			Click(missions, "RewardsScreen/RewardsScreenClose");
			Assert.False(missions.Find("RewardsScreen").gameObject.activeSelf);

			Click(rows[completed + 1], "CollectButton");
			Assert.True(quests.IsTaskDone(task.Id));
			// Collecting adds the task's 20 experience to the amount recorded before the screen
			// opened.
			Assert.Equal(experience + 20, Get<jalnemex.strategy.experience.ExperienceSetModel>().Experience);
			Assert.True(missions.Find("CompletedScreen").gameObject.activeSelf);
			Assert.Equal(1, missions.Find("CompletedScreen/CompletedContent").childCount);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// The special quests popup opens only while unseen, and not in a new player's first
		/// minute. Its missions button opens Missions on the special quests tab.
		/// </summary>
		[Fact]
		public void TheSpecialQuestsPopupShowsOnceWhileUnseenAndItsMissionsButtonOpensTheMissionsOnItsTab()
		{
			StartGame();
			var quests = Get<jalnemex.strategy.missions.Quests>();
			// A new player's first minute holds it back at the start.
			Assert.DoesNotContain(UserInterfaceStateType.SpecialQuests, Get<UIData>().ActivePopups);
			Get<jalnemex.strategy.missions.Tutorial>().Active = false;
			// Moves the account's creation a day back and turns the tutorial off, so neither
			// condition holds back the popup.
			Get<ApplicationModel>().CreatedTime = DateTime.Now.AddDays(-1);
			Get<jalnemex.strategy.player.PlayerModel>().ExploreCache.SpecialQuestSeen = false;
			// Before the next daily reset (which shows the new batch again).
			quests.TimeUntilDailyReset = TimeSpan.FromHours(1);

			// As the missions' load opens it: once, while unseen.
			quests.OpenSpecialQuestsPopup();
			player.Frames(2);
			var popup = Opened("HomeSite", UserInterfaceStateType.SpecialQuests);
			Click(popup.transform, "SpecialQuestsMain/CloseButton");
			// The first showing marked the popup as seen, so asking again opens nothing.
			quests.OpenSpecialQuestsPopup();
			Assert.Empty(Get<UIData>().ActivePopups);

			// Shown directly through the controller, which bypasses the seen check, so that its
			// missions button can be tested.
			Get<UIControllerNew>().Show(UserInterfaceStateType.SpecialQuests);
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.SpecialQuests).transform, "SpecialQuestsMain/ToMissionsButton");
			Assert.Equal(new[] { UserInterfaceStateType.Missions }, Get<UIData>().ActivePopups);
			Assert.Equal(MissionTabType.SpecialQuests, Get<Selection>().SelectedQuestTab);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// VIP home's activate button opens one panel per subscription. The cheapest, priced below
		/// the ruby threshold, is bought without confirmation and starts at once.
		/// </summary>
		[Fact]
		public void TheVipHomesActivateButtonOpensTheSubscriptionsWhoseBoughtOneStartsAtOnce()
		{
			StartGame();
			var service = Get<jalnemex.strategy.vip.VipService>();
			Get<UIControllerNew>().Show(UserInterfaceStateType.VipHome);
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.VipHome).transform, "activateButton");
			player.Frames(2);

			// One panel a subscription; the cheapest, under the ruby threshold, is bought and started at once.
			var subscriptions = Opened("HomeSite", UserInterfaceStateType.VipSubscriptionPurchase).transform;
			Assert.Equal(new[] { true, true, true, true, true, false }, new[] { 0, 1, 2, 3, 4, 5 }.Select(i => subscriptions.Find("Days" + i).gameObject.activeSelf));
			Assert.False(service.IsVipSubscriptionActive());
			Click(subscriptions, "Days0/BuyButton");
			Assert.True(service.IsVipSubscriptionActive());
			// The first subscription lasts a day, so right after purchase the time left is between
			// 23.9 and 24 hours.
			Assert.InRange(service.GetVipTimespanLeft().TotalHours, 23.9, 24);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// On first opening, the headquarters' upgrade popup is filled from the shipped prefab with
		/// its name, statistics and what the next level unlocks. Its upgrade button starts the
		/// contract and closes the popup.
		/// </summary>
		[Fact]
		public void TheEntityUpgradeShowsTheHeadquartersNextLevelAndItsUpgradeButtonStartsTheUpgrade()
		{
			StartGame();
			var entities = Get<jalnemex.strategy.entity.EntityService>();
			var headquarters = entities.GetFirstEntityID(jalnemex.strategy.entity.EntityType.Headquarters);
			Get<jalnemex.strategy.entity.SelectEntitySignal>().Dispatch(headquarters);

			// Filled at its first opening from the shipped prefab: its name, the statistics and what the next level unlocks.
			var popup = MenuAction(EntityActionType.Upgrade, UserInterfaceStateType.EntityUpgrade);
			Assert.Equal("Headquarters", Text(popup, "entityName"));
			// Statistics show the current value followed by the next level's increase, with a
			// space as thousands separator.
			Assert.Equal("Hitpoints: 1 500 + 300", Text(popup, "StatisticPanels/Row0/_statisticText"));
			Assert.Equal("Unlock buildings and upgrades:", Text(popup, "UnlockPanels/Header"));
			Assert.True(popup.Find("UnlockPanels/Tile12").gameObject.activeSelf);

			Click(popup, "upgradeButton");
			Assert.NotNull(Get<jalnemex.strategy.services.ContractService>().GetFirstContractForEntity(headquarters));
			Assert.DoesNotContain(UserInterfaceStateType.EntityUpgrade, Get<UIData>().ActivePopups);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		// --- The screens' own parts ---
		[Fact]
		public void TheHomeScreensTopBarShowsTheCurrenciesAndItsButtonsOpenTheItemShopOnRubiesShieldInfoVipHomeAndTheResourceShop()
		{
			StartGame();
			var home = Opened("HomeSite", UserInterfaceStateType.Home).transform;
			var gold = Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[jalnemex.strategy.currency.CurrencyType.Gold].Amount;
			Assert.NotNull(home.Find("CurrencyPanel").GetComponent<CurrencyPanelMediator>());
			// The gold amount is formatted with ToSpaceString, matching the separator used in the
			// other texts.
			Assert.Equal(gold.ToSpaceString(), home.Find("CurrencyPanel/Gold").GetComponent<CurrencyProgressView>().Amount.text);

			Click(home, "CurrencyPanel/addOpalsButton");
			player.Frames(2);
			Assert.Equal(UserInterfaceStateType.ItemShop, Get<UIData>().CurrentPopup);
			Assert.True(Opened("HomeSite", UserInterfaceStateType.ItemShop).transform.Find("RubyPanel").gameObject.activeSelf);
			Get<UIControllerNew>().Hide(UserInterfaceStateType.ItemShop);

			Click(home, "ShieldPanel/_shieldButton");
			Assert.Equal(UserInterfaceStateType.ShieldInfo, Get<UIData>().CurrentPopup);
			Get<UIControllerNew>().Hide(UserInterfaceStateType.ShieldInfo);
			Click(home, "VipStatus/vipButton");
			Assert.Equal(UserInterfaceStateType.VipHome, Get<UIData>().CurrentPopup);
			player.Frames(2);
			Assert.NotNull(Opened("HomeSite", UserInterfaceStateType.VipHome));
			Get<UIControllerNew>().Hide(UserInterfaceStateType.VipHome);
			Click(home, "BuilderPanel/_addButton");
			Assert.Equal(UserInterfaceStateType.ShopResource, Get<UIData>().CurrentPopup);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// When a mine that has produced gold is tapped while the gold storages are full, a
		/// "storage is full" alert appears in the scene's alerts container.
		/// </summary>
		[Fact]
		public void ATapOnAFilledMineWithTheGoldStorageFullShowsAnAlertInTheScenesAlerts()
		{
			StartGame();
			var entities = Get<jalnemex.strategy.entity.EntityService>();
			var mine = entities.GetFirstEntityID(jalnemex.strategy.entity.EntityType.GoldMine);
			// Moving the last collection an hour back gives the mine gold to collect.
			Get<jalnemex.strategy.entity.collector.CollectorService>().GetCollectorModel(mine).CollectionTimestamp = DateTime.Now.AddHours(-1);
			var gold = jalnemex.strategy.currency.CurrencyType.Gold;
			// Raises the gold by the storages' combined capacity, which fills them completely.
			Get<jalnemex.strategy.currency.controller.CurrencyIncreaseAmountSignal>().Dispatch(gold, Get<jalnemex.strategy.entity.storage.StorageSetModel>().GetCombinedCapacity(gold));

			Tap(mine);

			var root = ((GameObject)Home.contextView).transform;
			// Exactly one alert must be present, and Assert.Single returns it for the text check.
			var alert = Assert.Single(root.Find("UI/SafeArea/Alerts").GetComponentsInChildren<AlertView>());
			Assert.Equal("The Gold storage is full", alert.transform.Find("_messageTextField").GetComponent<TextMeshProUGUI>().text);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>Taps the building and starts its upgrade from its menu's upgrade popup; gives the menu's buttons.</summary>
		private Transform StartUpgradeFromTheMenu(int entityID)
		{
			Tap(entityID);
			player.Frames(15);
			var buttons = Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform.Find("_buttonContainer");
			buttons.GetChild(1).GetComponent<Button>().onClick.Invoke();
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.EntityUpgrade).transform, "upgradeButton");
			player.Frames(2);
			return buttons;
		}

		/// <summary>A finger down on the entity in one frame and up in the next.</summary>
		private void Tap(int entityID)
		{
			// Uses the entity's coordinates and view size so the touch lands on the center of the
			// building even when it covers several tiles.
			var center = Get<jalnemex.strategy.scene.map.MapService>().GetCenterPosition(Get<jalnemex.strategy.entity.EntitySetModel>().EntityInstances[entityID].Coordinates, Get<jalnemex.strategy.entity.EntityService>().GetViewSize(entityID));
			var viewport = ((GameObject)Home.contextView).transform.Find("Camera").GetComponent<Camera>().WorldToViewportPoint(center);
			// The viewport point runs from 0 to 1, so scaling by the screen size gives the pixel
			// position of the touch.
			var point = new Vector2(viewport.x * Screen.width, viewport.y * Screen.height);
			Input.Touch(new Touch { position = point, phase = TouchPhase.Began });
			player.Frames(1);
			Input.Touch(new Touch { position = point, phase = TouchPhase.Ended });
			player.Frames(1);
		}

		/// <summary>
		/// The league's top list shows the players in the server's order. The player's own row is
		/// highlighted and slots without a player are hidden.
		/// </summary>
		[Fact]
		public void TheLeaguesTopListShowsThePlayersThatTheServerRanksWithThePlayersOwnRowHighlighted()
		{
			// Another player's install, with more trophies.
			StartGame();
			Get<jalnemex.strategy.player.PlayerModel>().League.Trophies = 30;
			Get<PlayerProfileModel>().Name = "Ace";
			// Sends the first install's name and 30 trophies to the shared server before the
			// second install starts.
			Get<jalnemex.strategy.http.HttpUpdatePlayerProfileSignal>().Dispatch();
			player.Frames(2);
			StartGame(player.Server);

			Click(Opened("HomeSite", UserInterfaceStateType.Home).transform, "TrophiesButton");
			player.Frames(3);

			var rows = Opened("HomeSite", UserInterfaceStateType.MyLeague).transform.Find("TopPanel/TopList/Content");
			Assert.Equal("1.", Text(rows, "Row0/Rank"));
			Assert.Equal("Ace", Text(rows, "Row0/PlayerName"));
			Assert.Equal("30", Text(rows, "Row0/CupsTotal"));
			Assert.Equal("2.", Text(rows, "Row1/Rank"));
			// The second install has fewer trophies, so its own row is second and highlighted
			// while the first row is not.
			Assert.True(rows.Find("Row1/Highlight").gameObject.activeSelf);
			Assert.False(rows.Find("Row0/Highlight").gameObject.activeSelf);
			Assert.False(rows.Find("Row2").gameObject.activeSelf);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Each settings switch shows the saved value on its own side. One press on the side
		/// currently shown turns the setting to the other value.
		/// </summary>
		[Fact]
		public void TheSettingsSwitchesShowTheSavedValuesAndOnePressOnTheSideShownTurnsOne()
		{
			StartGame();
			var settings = Get<jalnemex.strategy.settings.SettingsModel>();
			Assert.False(settings.MusicEnabled);
			Click(Opened("HomeSite", UserInterfaceStateType.Home).transform, "SettingsButton");
			player.Frames(2);
			var popup = Opened("HomeSite", UserInterfaceStateType.Settings).transform;
			Func<string, bool> shows = path => popup.Find(path + "/Selected").gameObject.activeSelf;

			// Music off, high definition on: each switch shows its side.
			Assert.True(shows("MusicToggle/ToggleOff") && !shows("MusicToggle/ToggleOn"));
			Assert.True(shows("HDToggle/ToggleOn") && !shows("HDToggle/ToggleOff"));

			// The click is simulated on the toggle that is showing, with no event data, as a
			// single press would.
			popup.Find("MusicToggle/ToggleOff").GetComponent<Toggle>().OnPointerClick(null);

			Assert.True(settings.MusicEnabled);
			Assert.True(shows("MusicToggle/ToggleOn") && !shows("MusicToggle/ToggleOff"));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// In the train panel, the speed-up button opens tokens for the training queue, and one
		/// minute's token finishes a training of less than a minute. The boost button offers to
		/// boost the training center.
		/// </summary>
		[Fact]
		public void TheTrainPanelsSpeedUpButtonSpendsATokenOnTheTrainingAndItsBoostButtonOffersToBoostTheTrainingCenter()
		{
			StartGame();
			var train = OpenTrainingCenterWithTwoGunnersTrainedAndOneQueued().Find("TrainPanel");
			var contracts = Get<jalnemex.strategy.services.ContractService>();
			// The queued gunner's training is between 1 and 59 seconds, which is longer than the
			// free finish but shorter than a one-minute token.
			Assert.InRange(contracts.GetTroopContractsTime(), 1, 59);

			// The queued training outlasts the free finish: its speed-up button opens the tokens for the troops.
			Click(train, "SpeedUpArmyButton/button");
			player.Frames(2);
			Click(Opened("HomeSite", UserInterfaceStateType.SpeedUpTokenInventory).transform, "Panel0/SpeedUpButton");
			// A minute's token finishes the gunner's shorter training.
			Assert.Equal(0, contracts.GetTroopContractsTime());
			// Using one Token1 leaves 9, so 10 were in stock before the use.
			Assert.Equal(9, Get<jalnemex.strategy.speedUpToken.SpeedUpTokenSetModel>().Inventory[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1]);
			Get<UIControllerNew>().Hide(UserInterfaceStateType.SpeedUpTokenInventory);

			Click(train, "TrainBoostButton/_boostButton");
			player.Frames(2);
			Assert.Contains(UserInterfaceStateType.EntityBoost, Get<UIData>().ActivePopups);
			// 61 is the training center's ID in the setup helper, so the boost applies to that
			// building.
			Assert.Equal(61, Get<jalnemex.strategy.entity.boost.BoostService>().SelectedForBoost);
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		/// <summary>
		/// Battle selection shows one star icon for each star counted toward the star bonus.
		/// </summary>
		[Fact]
		public void TheBattleSelectionShowsTheStarsCollectedTowardsTheStarBonus()
		{
			StartGame();
			Get<jalnemex.strategy.starBonus.IncreaseStarBonusStarCountSignal>().Dispatch(4);

			Get<UIControllerNew>().Show(UserInterfaceStateType.BattleSelection);
			player.Frames(2);

			var stars = Opened("HomeSite", UserInterfaceStateType.BattleSelection).transform.Find("MultiplayerView/WinBonus");
			// Four stars below the threshold light the first four icons and leave the fifth off.
			Assert.Equal(new[] { true, true, true, true, false }, new[] { 0, 1, 2, 3, 4 }.Select(i => stars.Find("Star" + i).gameObject.activeSelf));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		// --- The localization terms ---
		[Fact]
		public void TheShippedTermsGiveTheCurrencyHintsTheOwnedCountsAndTheUpgradeHeaderTheirValues()
		{
			StartGame();
			var home = Opened("HomeSite", UserInterfaceStateType.Home).transform;
			var gold = jalnemex.strategy.currency.CurrencyType.Gold;
			// Clicking the gold amount opens its hint panel, whose values come from the storage
			// and collector services.
			Click(home, "CurrencyPanel/Gold");
			var hint = home.Find("CurrencyHintPanel/GoldHint");
			Assert.True(hint.gameObject.activeSelf);
			Assert.Equal("Max: " + Get<jalnemex.strategy.entity.storage.StorageSetModel>().GetCombinedCapacity(gold), Text(hint, "MaxAmount"));
			Assert.Equal("Production per hour: " + Get<jalnemex.strategy.entity.collector.CollectorService>().GetCombinedProductionRate(gold), Text(hint, "ProductionPerHour"));
			Assert.Equal("In treasury: 0", Text(hint, "InTreasury"));

			Click(home, "SpeedUpInventoryButton");
			player.Frames(2);
			var shop = Opened("HomeSite", UserInterfaceStateType.ItemShop).transform;
			Click(shop, "SpeedUpTab");
			player.Frames(2);
			Assert.Equal("Owned: " + Get<jalnemex.strategy.speedUpToken.SpeedUpTokenSetModel>().Inventory[jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1], Text(shop, "SpeedUpPanel/Token0/CountText"));
			Click(shop, "GoldTab");
			player.Frames(2);
			// No gold pack is in stock, so the first gold item shows "Owned: 0".
			Assert.Equal("Owned: 0", Text(shop.Find("ResourcePanel/Inventory/containter").GetChild(0), "CountText"));
			Click(shop, "CloseButton");
			player.Frames(2);

			// A tap on the headquarters opens its menu, whose Upgrade opens the upgrade popup.
			Tap(Get<jalnemex.strategy.entity.EntityService>().GetFirstEntityID(jalnemex.strategy.entity.EntityType.Headquarters));
			player.Frames(2);
			Opened("HomeSite", UserInterfaceStateType.EntityMenu).transform.Find("_buttonContainer").GetChild(1).GetComponent<Button>().onClick.Invoke();
			player.Frames(2);
			// The headquarters is at model level 0 here, and the header asks about level 2, one
			// step above the "Level 1" shown in the menus.
			Assert.Equal("Upgrade to level 2?", Text(Opened("HomeSite", UserInterfaceStateType.EntityUpgrade).transform, "headerText"));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
	}
}
