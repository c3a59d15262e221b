/*
 * Tests the game end to end against its server by driving it through a GamePlayer harness that
 * runs frames and logs lines into a shared list. Each test first calls StartGame, which points
 * GAME_PERSISTENT_PATH at a new temp folder, runs 300 frames and takes the MainContext from the
 * loading root so that Get<T> resolves models and signals from its injection binder. A test
 * dispatches signals or presses buttons, then runs more frames so the HTTP answers arrive and
 * their handlers finish before it asserts. After any reload, main is taken again from
 * ContextOf("Loading"), since the old binder belongs to the context that was replaced.
 * StartAnotherInstall starts a further player against the same server, so one test can act as
 * several installs sharing one server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalnemex.core.repositories;
using jalnemex.strategy.alliance;
using jalnemex.strategy.army;
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.chat;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.http;
using jalnemex.strategy.http.controller;
using jalnemex.strategy.league;
using jalnemex.strategy.player;
using jalnemex.strategy.playerProfile;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.services;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so player, main and printed never carry over
	/// between tests, only between installs within one test.
	/// </summary>
	public class ServerTests
	{
		/// <summary>
		/// The harness currently under test; StartAnotherInstall replaces it but hands the same
		/// Server on.
		/// </summary>
		private GamePlayer player;
		/// <summary>
		/// Context whose binder Get&lt;T&gt; reads; it must be reassigned after the game reloads or
		/// Get&lt;T&gt; returns objects of the old context.
		/// </summary>
		private MainContext main;
		/// <summary>
		/// Every line the harness prints, across all installs of a test, used to check ordering and
		/// to look for "script failed" lines.
		/// </summary>
		private readonly List<string> printed = new List<string>();

		private void StartGame()
		{
			// A unique folder per start keeps saved data from other tests out; the first test
			// reads the saved PlayerServerData back from this folder.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			player = new GamePlayer(printed.Add);
			// 300 frames carry the start through login and the handshake to the home site, which
			// the first test checks.
			player.Run(300);
			// The cast assumes the loading root's context view holds a MainContext.
			main = (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;
		}

		private T Get<T>()
		{
			// Resolves from main, so it is only as current as the last assignment to main.
			return main.injectionBinder.GetInstance<T>();
		}

		[Fact]
		public void TheStartLogsInAtTheStandInAndFinishesTheHandshakeBeforeTheHomeSiteLoads()
		{
			StartGame();

			var httpModel = Get<HttpModel>();
			Assert.Equal(HttpState.Connected, httpModel.State);
			// The home site's load must be the very next printed line after the main context
			// starts; if the context line is missing, IndexOf gives -1 and the load would have to
			// be the first line.
			Assert.Equal(printed.IndexOf("context started: MainContext") + 1, printed.IndexOf("scene loaded: HomeSite"));
			Assert.False(string.IsNullOrEmpty(Get<PlayerProfileModel>().ID));
			// The plain server address becomes the global server and the secure one the profile
			// server.
			Assert.Equal(player.Server.Address, httpModel.Servers.Global);
			Assert.Equal(player.Server.SecureAddress, httpModel.Servers.Profile);
			// The login's addresses are saved for the next start.
			string saved = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH"), "PlayerServerData"));
			// Checks the raw JSON for the Matchmaking key set to the secure address.
			Assert.Contains("\"Matchmaking\":\"" + player.Server.SecureAddress + "\"", saved);
		}

		/// <summary>
		/// Logs in with a fixed e-mail and the given password; the tests give each request three
		/// frames to be answered.
		/// </summary>
		private void LogInByEmail(string password)
		{
			Get<PlayerProfileModel>().Email = "player@example.org";
			Get<PlayerProfileModel>().Password = password;
			Get<HttpLoginEmail>().Dispatch();
			player.Frames(3);
		}

		[Fact]
		public void AnAccountRegistersOnceAndLogsInByEmailOnlyWithItsPasswordAlsoOnceUpdated()
		{
			StartGame();
			var profile = Get<PlayerProfileModel>();
			var registered = new List<bool>();
			var loggedIn = new List<bool>();
			Get<RegisterStatusSignal>().AddListener(registered.Add);
			Get<LoginStatusSignal>().AddListener(loggedIn.Add);

			profile.Email = "player@example.org";
			profile.Password = "secret";
			Get<HttpRegister>().Dispatch();
			player.Frames(3);
			// Registering again with a different e-mail after the first success is refused, giving
			// the false in the list below.
			profile.Email = "other@example.org";
			Get<HttpRegister>().Dispatch();
			player.Frames(3);
			Assert.Equal(new[] { true, false }, registered);

			LogInByEmail("wrong");
			// A failed login leaves the profile's e-mail null.
			Assert.Null(profile.Email);
			LogInByEmail("secret");
			// The wrong password gave false, the right one true.
			Assert.Equal(new[] { false, true }, loggedIn);

			// Its password updated, the account logs out and logs in again with the new one.
			var updated = new List<bool>();
			Get<UpdateStatusSignal>().AddListener(updated.Add);
			// The new password is set before the update is dispatched, so the update carries it.
			profile.Password = "new";
			Get<HttpUpdateAccount>().Dispatch();
			player.Frames(3);
			// Logging out clears the e-mail again, checked just below.
			Get<HttpLogout>().Dispatch();
			player.Frames(3);
			Assert.Null(profile.Email);
			LogInByEmail("new");
			Assert.Equal(new[] { true }, updated);
			// The third login, with the new password, adds the last true.
			Assert.Equal(new[] { false, true, true }, loggedIn);
		}

		[Fact]
		public void ALinkedEmailReloadsTheGameAndThenLogsIntoThePlayer()
		{
			StartGame();
			string id = Get<PlayerProfileModel>().ID;
			Get<PlayerProfileModel>().Email = "player@example.org";
			Get<PlayerProfileModel>().Password = "secret";

			Get<HttpLinkEmailSignal>().Dispatch();
			// A hundred frames cover the reload that linking the e-mail sets off.
			player.Frames(100);

			// The reload made a new context, so main is taken again.
			main = (MainContext)player.ContextOf("Loading");
			Assert.Equal(HttpState.Connected, Get<HttpModel>().State);
			// The player's ID survives the reload.
			Assert.Equal(id, Get<PlayerProfileModel>().ID);
			var loggedIn = new List<bool>();
			Get<LoginStatusSignal>().AddListener(loggedIn.Add);
			LogInByEmail("secret");
			Assert.Equal(new[] { true }, loggedIn);
		}

		[Fact]
		public void TheTrophiesSentWithTheProfileRankThePlayerInTheTop()
		{
			StartGame();
			Get<PlayerProfileModel>().Name = "Tester";
			// These 250 trophies reach the server with the profile and are what the top shows.
			Get<PlayerModel>().League.Trophies = 250;
			Get<HttpUpdatePlayerProfileSignal>().Dispatch();
			player.Frames(3);

			// The home screen's trophies button opens my league, which loads the top.
			Press(HomeScreen("Home/TrophiesButton"));
			player.Frames(3);

			var league = Get<LeagueModel>();
			// Index 0 means the player stands first in the top.
			Assert.Equal(0, league.TopPlayerIndex);
			Assert.Equal("Tester", league.Top[0].Name);
			Assert.Equal(250, league.Top[0].Cups);
			Assert.Equal(1, league.Top[0].Rank);
			// The answer carries the season's end, whose time left my league shows.
			Assert.InRange(league.SeasonEndTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), 1, 7L * 24 * 3600 * 1000);
			// The hours part is optional, so a season ending within the hour shows minutes only.
			Assert.Matches(@"^Season ends in: (\d+h )?\d+m$", HomeScreen("MyLeague").GetComponentInChildren<jalnemex.strategy.scene.userInterface.MyLeagueTopView>().SeasonEnds.text);
		}

		[Fact]
		public void TheHomeSiteLayoutSentComesBackWithThePlayer()
		{
			StartGame();
			var entities = Get<EntitySetModel>();
			// Replaces the whole base with a single level-3 headquarters under ID 7.
			entities.EntityInstances = new Dictionary<int, EntityMutableModel>
			{
				{ 7, new EntityMutableModel { ID = 7, Type = EntityType.Headquarters, Level = 3, Coordinates = new UnityEngine.Vector2(10, 12) } }
			};
			Get<HttpUpdateHomesiteSignal>().Dispatch();
			player.Frames(3);
			// Staged instances are nulled so the assertions below can only see what the fetched
			// player put there.
			entities.StagedInstances = null;

			Get<HttpGetPlayer>().Dispatch();
			player.Frames(3);

			EntityMutableModel headquarters = entities.StagedInstances[7];
			Assert.Equal(EntityType.Headquarters, headquarters.Type);
			Assert.Equal(3, headquarters.Level);
			Assert.Equal(new UnityEngine.Vector2(10, 12), headquarters.Coordinates);
			// The previous HQ level is taken from the returned headquarters, level 3.
			Assert.Equal(3, Get<PlayerProfileModel>().PrevHqLevel);
		}

		[Fact]
		public void TheArmyResearchCollectorsContractsAndVipSentComeBackFromTheServer()
		{
			StartGame();
			var army = Get<UnitService>().UnitMutableModels;
			var collectors = Get<IComponentRepository<CollectorMutableModel, int>>();
			var contracts = Get<ICrudRepository<Contract>>();
			var research = Get<IComponentRepository<ResearchMutableModel, ResearchType>>();
			// Each store is cleared and given one known item before the five updates are sent
			// together.
			army.Clear();
			army.Add(new UnitRuntimeData { ID = 5, EntityId = 7, HomeBuilding = 2 });
			collectors.Clear();
			collectors.Add(new CollectorMutableModel(4, CurrencyType.Gold) { ProducedAmount = 120 });
			contracts.Clear();
			contracts.Add(new Contract { ID = 9, Type = ContractType.Building, EntityId = 2, State = ContractState.Running, EndTime = DateTime.Now.AddHours(1) });
			research.Update(new ResearchMutableModel { Type = ResearchType.ArmyCampCapacity, Level = 2 });
			Get<VipStatusModel>().Level = 3;
			Get<HttpUpdateResearch>().Dispatch();
			Get<HttpUpdateContracts>().Dispatch();
			Get<HttpUpdateArmy>().Dispatch();
			Get<HttpUpdateCollectors>().Dispatch();
			Get<HttpUpdateVipSignal>().Dispatch();
			player.Frames(3);
			// Local state is wiped after sending, so anything found later must have come back from
			// the server.
			army.Clear();
			collectors.Clear();
			contracts.Clear();
			// Research is reset by updating it to level 0 rather than cleared.
			research.Update(new ResearchMutableModel { Type = ResearchType.ArmyCampCapacity, Level = 0 });
			Get<VipStatusModel>().Level = 0;
			// The server's single-player progress covers the battles played; the others are made locked beside it.
			var form = new Dictionary<string, string> { { "validation", HttpModel.Validation }, { "Method", "update_single_player" }, { "PlayerID", Get<PlayerProfileModel>().ID },
				{ "SinglePlayer", "[{\"ID\":1,\"StarsEarned\":3,\"Locked\":false},{\"ID\":2,\"StarsEarned\":0,\"Locked\":false}]" } };
			using (var client = new System.Net.Http.HttpClient())
			{
				client.PostAsync(player.Server.Address, new System.Net.Http.FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
			}

			Get<HttpGetPlayer>().Dispatch();
			player.Frames(3);
			var battles = Get<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleSetModel>();
			// Battles 1 and 2 came from the server and battle 3 was added beside them, locked, so
			// the last unlocked is 2.
			Assert.Equal(new[] { 1, 2, 3 }, battles.Instances.Keys.OrderBy(id => id));
			Assert.True(battles.Instances[3].Locked);
			Assert.Equal(2, battles.LastUnlockedLevelID);
			// Contract 9 already returns with the player; it is then cleared and fetched again on
			// its own by HttpGetContracts.
			Assert.Equal(ContractState.Running, contracts.GetByID(9).State);
			contracts.Clear();
			Get<HttpGetContracts>().Dispatch();
			player.Frames(3);

			// Each value checked here matches what was sent before the wipe.
			Assert.Equal(2, army.GetByID(5).HomeBuilding);
			Assert.Equal(120, collectors.GetByOwner(4).ProducedAmount);
			Assert.Equal(3, Get<VipStatusModel>().Level);
			Assert.Equal(2, research.GetByOwner(ResearchType.ArmyCampCapacity).Level);
			Assert.Equal(2, contracts.GetByID(9).EntityId);
		}

		[Fact]
		public void TrophiesRaiseTheNextLeagueWhichThePromotionEntersAndOnlyAFallUnderTheDemotionMarkLowers()
		{
			StartGame();
			var league = Get<PlayerModel>().League;
			var leagues = Get<LeagueService>();
			var nextChanges = new List<int>();
			// Records the trophy count at each next-league change, giving the list checked at the
			// end.
			Get<NextLeagueChangedSignal>().AddListener(() => nextChanges.Add(league.Trophies));
			// A new player starts in Bronze 3.
			Assert.Equal(LeagueAddress.Get(LeagueType.Bronze, 3), league.Current);

			// 420 trophies followed by Calibrate set Bronze 2 as the next league.
			Get<AddTrophiesSignal>().Dispatch(420);
			leagues.Calibrate();
			Assert.Equal(LeagueAddress.Get(LeagueType.Bronze, 2), league.Next);
			Get<PromoteLeagueSignal>().Dispatch();
			Assert.Equal(LeagueAddress.Get(LeagueType.Bronze, 2), league.Current);
			// After the promotion, no next league is pending.
			Assert.True(league.Next.Empty);

			// 420 - 50 = 370 is not below the demotion mark, so nothing is pending.
			Get<AddTrophiesSignal>().Dispatch(-50);
			leagues.Calibrate();
			Assert.True(league.Next.Empty);
			// 370 - 30 = 340 falls under it, and Bronze 3 becomes the next league, while the
			// all-time best stays 420.
			Get<AddTrophiesSignal>().Dispatch(-30);
			leagues.Calibrate();
			Assert.Equal(LeagueAddress.Get(LeagueType.Bronze, 3), league.Next);
			Assert.Equal(420, league.AllTimeBestTrophies);
			Assert.Equal(new[] { 420, 340 }, nextChanges);
		}

		[Fact]
		public void WhenTheServerCannotBeReachedThePingRunsTheConnectionLostFlow()
		{
			StartGame();
			Assert.False(Get<LoadingModel>().Unloaded);

			// With the server stopped, the ping fails and five frames let the connection-lost flow
			// unload the game.
			player.Server.Stop();
			Get<HttpPing>().Dispatch();
			player.Frames(5);

			Assert.True(Get<LoadingModel>().Unloaded);
		}

		[Fact]
		public void AResetProfileReloadsTheGameConnectedAsANewPlayerWhoseBaseIsTheDefaultLayoutSent()
		{
			StartGame();
			string oldId = Get<PlayerProfileModel>().ID;
			Get<EntitySetModel>().EntityInstances = new Dictionary<int, EntityMutableModel>
			{
				{ 7, new EntityMutableModel { ID = 7, Type = EntityType.Headquarters, Level = 2, Coordinates = new UnityEngine.Vector2(10, 12) } }
			};
			// Saves a default layout with a level-2 headquarters, then empties the local base so
			// only the server can restore it.
			Get<HttpUpdateDefaultLayout>().Dispatch();
			player.Frames(3);
			Get<EntitySetModel>().EntityInstances.Clear();

			// Resetting the profile reloads the game; a hundred frames cover it.
			Get<HttpService>().ResetProfile();
			player.Frames(100);

			main = (MainContext)player.ContextOf("Loading");
			Assert.Equal(HttpState.Connected, Get<HttpModel>().State);
			Assert.False(string.IsNullOrEmpty(Get<PlayerProfileModel>().ID));
			// The reload comes up as a new player with a different ID.
			Assert.NotEqual(oldId, Get<PlayerProfileModel>().ID);
			// The new base is exactly the one entity of the saved default layout.
			EntityMutableModel headquarters = Assert.Single(Get<EntitySetModel>().EntityInstances).Value;
			Assert.Equal(2, headquarters.Level);
		}

		[Fact]
		public void LosingFocusSendsTheTelemetryEventsToTheTelemetryServer()
		{
			StartGame();
			Get<Telemetry>().EventLookForOpponent();

			// Losing focus adds its own event and sends the records in one batch, leaving none
			// behind.
			Get<ApplicationLostFocusSignal>().Dispatch();
			player.Frames(3);

			string sent = Assert.Single(player.Server.TelemetryOf(Get<PlayerProfileModel>().ID));
			Assert.Contains("\"type\":" + (int)TelemetryEvent.LookForOpponent + ",", sent);
			Assert.Contains("\"type\":" + (int)TelemetryEvent.AppLostFocus + ",", sent);
			Assert.Empty(Get<Telemetry>().Records);
		}

		[Fact]
		public void TheSpecialOffersFetchedFromTheServerAreShown()
		{
			StartGame();
			// The offer is valid for an hour from now, written in round-trip "o" format.
			player.Server.AddSpecialOffer("{\"ID\":\"weekend\",\"Title\":\"Weekend\",\"Subtitle\":\"\",\"Subtitle2\":\"\",\"ImageUrl\":\"\",\"ImageUrlSmall\":\"\",\"Discount\":\"\",\"Theme\":\"Red\",\"ValidUntil\":\""
				+ DateTime.UtcNow.AddHours(1).ToString("o") + "\",\"Offers\":{\"Gems\":50}}");

			Get<HttpSpecialOffersSignal>().Dispatch();
			player.Frames(3);

			Assert.True(Get<SpecialOffersModel>().GetSpecialOffer("weekend").Active);
		}

		[Fact]
		public void AnAllianceIsMadeLeftAndRankedOfflineAsTheGamesAllianceTestRunsIt()
		{
			StartGame();
			var created = new List<string>();
			var tops = new List<AllianceTopModel>();
			// Each alliance update records the current name, so the sequence shows creation and
			// then leaving.
			Get<AllianceUpdatedSignal>().AddListener(() => created.Add(Get<PlayerModel>().Alliance.Info.Name));
			Get<AllianceTopSignal>().AddListener(tops.Add);

			// No frames are run, so the assertions rely on the test run finishing within this
			// call.
			Get<AllianceTest>().StartTest();

			Assert.Equal(new[] { "TestAlliance", null }, created);
			Assert.Null(Get<PlayerModel>().Alliance.Info.Id);
			Assert.Equal(AllianceTopType.Global, Assert.Single(tops).Type);
			Assert.NotEmpty(tops[0].Alliances);
		}

		[Fact]
		public void JoiningAnAllianceAtTheServerMakesItThePlayersWhichItsMailReaches()
		{
			StartGame();
			string open = player.Server.AddAlliance("{\"Name\":\"Wolves\",\"Location\":\"Latvia\",\"ClanType\":0,\"MinimumTrophies\":0}");
			string closed = player.Server.AddAlliance("{\"Name\":\"Owls\",\"ClanType\":1}");
			var alliances = Get<AllianceService>();

			// Joining the alliance held in closed leaves the player without an alliance; joining
			// open succeeds.
			alliances.JoinAlliance(closed);
			player.Frames(3);
			Assert.Null(Get<PlayerModel>().Alliance.Info.Id);
			alliances.JoinAlliance(open);
			player.Frames(5);
			alliances.SendMail("Hello");
			player.Frames(3);

			AllianceModel alliance = Get<PlayerModel>().Alliance;
			Assert.Equal("Wolves", alliance.Info.Name);
			// The player is the alliance's only member.
			Assert.Equal(Get<PlayerProfileModel>().ID, Assert.Single(alliance.Members).Id);
			// The server holds exactly one mail for the alliance, with the sent text.
			Assert.Contains("\"Text\":\"Hello\"", Assert.Single(player.Server.MailOf(open)));
		}

		[Fact]
		public void TheChatIsReadAndWrittenOfflineAsTheGamesChatTestRunsIt()
		{
			StartGame();
			var chat = Get<ChatModel>();

			// As with the alliance test, no frames run between these calls and the assertions.
			Get<ChatTest>().StartTest();
			Get<ChatService>().RequestChat(ChatType.Global);
			Get<ChatService>().SendMessage(ChatType.Global, "hi all");

			// The last local message is the one the chat test wrote, and the last global one is
			// the player's own.
			Assert.Equal("test-message", chat.LocalMessages[chat.LocalMessages.Count - 1].Text);
			Assert.Equal("hi all", chat.GlobalMessages[chat.GlobalMessages.Count - 1].Text);
			Assert.Equal(Get<PlayerProfileModel>().ID, chat.GlobalMessages[chat.GlobalMessages.Count - 1].Id);
		}
			/// <summary>
			/// Finds a path under the HomeSite view's UI/SafeArea; Unity's Transform.Find returns
			/// null when the path is missing.
			/// </summary>
			private UnityEngine.Transform HomeScreen(string path) => ((UnityEngine.GameObject)((strange.extensions.context.impl.MVCSContext)player.ContextOf("HomeSite")).contextView).transform.Find("UI/SafeArea/" + path);

		private void Press(UnityEngine.Transform button)
		{
			// Invokes the button's click handlers directly rather than through input, then lets
			// two frames pass.
			button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
		}

		/// <summary>Starts another install (a new one, or the one at the given folder), a player of its own, against this player's server.</summary>
		private string StartAnotherInstall(string persistentPath = null)
		{
			// Without a folder a fresh install starts; passing an earlier folder restarts that
			// install with its saved data.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistentPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			// Sharing the server lets installs see each other's accounts, bases and battles.
			player = new GamePlayer(printed.Add, player.Server);
			player.Run(300);
			main = (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;
			// Returns the new install's player ID.
			return Get<PlayerProfileModel>().ID;
		}

		[Fact]
		public void AShieldBoughtInTheShopReachesTheServerAndKeepsThePlayerOutOfAnotherInstallsMatchmaking()
		{
			StartGame();
			// The first update has told the server of no shield.
			player.Frames(40, 1f);
			var home = (strange.extensions.context.impl.MVCSContext)player.ContextOf("HomeSite");
			home.injectionBinder.GetInstance<jalnemex.strategy.scene.userInterface.UIControllerNew>().Show(jalnemex.strategy.scene.userInterface.UserInterfaceStateType.ShopShield);
			player.Frames(2);
			// Single fails the test unless exactly one card is the one-week shield.
			var card = HomeScreen("ShopShield").GetComponentsInChildren<ShopShieldButton>().Single(button => button.Type == jalnemex.strategy.shield.ShieldType.OneWeekShield);
			Press(card.transform.Find("_purchaseButton"));
			Press(HomeScreen("Confirmation/confirmButton"));
			// More than six days remain on the bought shield.
			Assert.True(Get<jalnemex.strategy.shield.ShieldSetModel>().ShieldInstance.TimeLeft > TimeSpan.FromDays(6));
			// The purchase goes to the server, the shield's time with the next update's defences.
			player.Frames(40, 1f);

			// Of the two other players, the one without a shield is found, though the shielded one is older.
			string unshielded = StartAnotherInstall();
			StartAnotherInstall();
			((strange.extensions.context.impl.MVCSContext)player.ContextOf("HomeSite")).injectionBinder.GetInstance<jalnemex.strategy.scene.userInterface.UIControllerNew>().Show(jalnemex.strategy.scene.userInterface.UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			Press(HomeScreen("BattleSelection/MultiplayerView/FindMatchButton"));
			// 130 frames cover the matchmaking and loading the battle site.
			player.Frames(130);
			Assert.NotNull(player.ContextOf("BattleSite"));
			Assert.Equal(unshielded, Get<jalnemex.strategy.multiplayer.MultiplayerModel>().BattleEntry.opponentID);
			// Since printed is shared, this covers every install in the test.
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void ARaidThatFellsTheWholeBaseShowsItsDefenderTheEnemyRaidPopupAndATwentyHourShieldAtItsNextFocus()
		{
			StartGame();
			// The defender's folder is kept so the same install can be restarted later.
			string defender = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
			// Another install finds the defender through the battle selection and fells every building.
			StartAnotherInstall();
			((strange.extensions.context.impl.MVCSContext)player.ContextOf("HomeSite")).injectionBinder.GetInstance<jalnemex.strategy.scene.userInterface.UIControllerNew>().Show(jalnemex.strategy.scene.userInterface.UserInterfaceStateType.BattleSelection);
			player.Frames(2);
			Press(HomeScreen("BattleSelection/MultiplayerView/FindMatchButton"));
			player.Frames(130);
			var site = (strange.extensions.context.impl.MVCSContext)player.ContextOf("BattleSite");
			site.injectionBinder.GetInstance<jalnemex.strategy.army.controller.UnitSpawnedSignal>().Dispatch(1);
			// The keys are copied first, so the loop does not enumerate the dictionary while
			// damage handlers run.
			foreach (int id in site.injectionBinder.GetInstance<EntitySetModel>().EntityInstances.Keys.ToList())
			{
				var building = jalnemex.strategy.core.GameEntity.Building(id);
				// Each building takes damage equal to its maximum health.
				site.injectionBinder.GetInstance<jalnemex.strategy.entity.health.DamageEntitySignal>().Dispatch(building, site.injectionBinder.GetInstance<jalnemex.strategy.ai.GameEntityService>().GetMaxHealth(building));
			}
			// The end waits for the shots in flight; its screen's return button goes home.
			player.Frames(50, 0.1f);
			Press(((UnityEngine.GameObject)site.contextView).transform.Find("UI/SafeArea/BattleEnd/ReturnButton"));
			// The result goes out from the home site, where the network updates every UpdateInterval.
			player.Frames(40, 1f);

			// The defender comes back from its saved folder.
			StartAnotherInstall(defender);
			// The start asks for the raids with its first update; the regained focus applies them.
			player.Frames(40, 1f);
			// Focus is lost and then regained, so the regained focus applies the fetched raids.
			UnityEngine.EngineLoop.SendApplicationFocus(false);
			UnityEngine.EngineLoop.SendApplicationFocus(true);
			player.Frames(2);

			// The last defence log records the full 100 damage.
			Assert.Equal(100f, Get<jalnemex.strategy.battleLog.BattleLogSetModel>().DefenseLogs.Last().Damage);
			Assert.True(HomeScreen("EnemyRaid").gameObject.activeSelf);
			var shield = Get<jalnemex.strategy.shield.ShieldSetModel>().ShieldInstance;
			Assert.Equal(jalnemex.strategy.shield.ShieldStateType.Shield, shield.ShieldStateType);
			// The shield is just under twenty hours, allowing for the frames that have already
			// passed.
			Assert.InRange(shield.TimeLeft, TimeSpan.FromHours(19.9), TimeSpan.FromHours(20));
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}

		[Fact]
		public void ALoginOnASecondInstallGoesOnAsTheAccountWhoseNameWalletAndBaseTheServerKeeps()
		{
			// Install A names itself, has 800 gold, moves a wall, sends them and registers an e-mail:
			// the home screen's settings, "create account", the form.
			StartGame();
			// The account ID is kept to query the server directly at the end.
			string account = Get<PlayerProfileModel>().ID;
			Get<PlayerProfileModel>().Name = "Ingrid Vale";
			Get<CurrencySetModel>().GetCurrencyInstanceByType(CurrencyType.Gold).Amount = 800;
			// Assumes the base holds an entity under ID 8.
			Get<EntitySetModel>().EntityInstances[8].Coordinates = new UnityEngine.Vector2(30, 14);
			Get<HttpUpdatePlayerProfileSignal>().Dispatch();
			Get<HttpUpdateHomesiteSignal>().Dispatch();
			Press(HomeScreen("Home/SettingsButton"));
			var settings = HomeScreen("Settings").GetComponent<jalnemex.strategy.scene.userInterface.SettingsView>();
			Press(settings.CreateAccount.transform);
			var create = HomeScreen("CreatesAccount").GetComponent<jalnemex.strategy.scene.userInterface.CreatesAccountView>();
			create.RegisterEmail.text = "player@example.org";
			// The password and its repeat are set the same.
			create.RegisterPassword.text = create.RegisterPasswordRe.text = "secret";
			Press(create.RegisterButton.transform);
			player.Frames(3);
			// The settings show the account, and a restart keeps its e-mail.
			Assert.True(settings.LoggedInPanel.activeSelf);
			Assert.False(settings.LoggedOutPanel.activeSelf);
			// Restarting install A from its own folder shows that the e-mail was saved.
			StartAnotherInstall(Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH"));
			Assert.Equal("player@example.org", Get<PlayerProfileModel>().Email);

			// Install B logs in with it: the home screen's settings, "already have an account", the login.
			StartAnotherInstall();
			Press(HomeScreen("Home/SettingsButton"));
			Press(HomeScreen("Settings").GetComponent<jalnemex.strategy.scene.userInterface.SettingsView>().AlreadyAccount.transform);
			var login = HomeScreen("Login").GetComponent<jalnemex.strategy.scene.userInterface.LoginView>();
			login.Email.text = "player@example.org";
			login.Password.text = "secret";
			Press(login.LoginButton.transform);
			// 300 frames cover the login and the reload it starts.
			player.Frames(300);

			// The reload replaced the context, so main is taken again.
			main = (MainContext)player.ContextOf("Loading");
			// The reload read the profile that the login saved, with the account's e-mail.
			Assert.Equal("player@example.org", Get<PlayerProfileModel>().Email);
			Assert.Equal("Ingrid Vale", Get<PlayerProfileModel>().Name);
			Assert.Equal(800, Get<CurrencySetModel>().GetCurrencyInstanceByType(CurrencyType.Gold).Amount);
			Assert.Equal(new UnityEngine.Vector2(30, 14), Get<EntitySetModel>().EntityInstances[8].Coordinates);
			// Asks the server directly for the account's profile and checks the name and gold it
			// keeps, joined with a space.
			var form = new Dictionary<string, string> { { "validation", HttpModel.Validation }, { "Method", "get_player_profile" }, { "PlayerID", account } };
			using (var client = new System.Net.Http.HttpClient())
			{
				var kept = LitJson.JsonMapper.ToObject(client.PostAsync(player.Server.Address, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
				Assert.Equal("Ingrid Vale 800", kept["Name"] + " " + kept["Gold"]);
			}
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
		}
	}
}
