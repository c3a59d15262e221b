using System;
using System.Collections.Generic;
using System.IO;
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.experience;
using jalnemex.strategy.missions;
using jalnemex.strategy.power;
using jalnemex.strategy.scene;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using jalnemex.strategy.settings;
using jalnemex.strategy.sound;
using strange.extensions.signal.impl;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Missions and tutorial, experience, power, alerts, the application model and settings, sound
	/// and contracts, run in the game through their signals and commands.
	/// </summary>
	public class ProgressTests
	{
		public class LoadMissionsTestSignal : Signal { }

		private List<string> _printed;
		private GamePlayer _player;
		private SignalContext _home;

		private void StartGame(string persistentPath = null, bool tutorial = false)
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistentPath ?? NewFolder());
			_printed = new List<string>();
			// A restart on the same folder is the same device, which the same server knows.
			_player = new GamePlayer(_printed.Add, persistentPath == null ? null : _player?.Server);
			// The server gives a new player an empty layout: each test adds its buildings.
			_player.Server.UpdateDefaultLayout(new Dictionary<string, string> { { "Layout", "[]" } });
			if (tutorial)
			{
				// The config turns the tutorial on once it is loaded, before the server's answers
				// come in; the base's load then starts the missions.
				_player.Run(1);
				((SignalContext)_player.ContextOf("Loading")).injectionBinder.GetInstance<jalnemex.strategy.config.Config>().General.TutorialActive = true;
				_player.Frames(300);
			}
			else
			{
				_player.Run(300);
			}
			_home = (SignalContext)_player.ContextOf("HomeSite");
			// The shield, the storages and the buildings' names, which the per-second
			// and construction handlers and the telemetry read, start empty here.
			Get<jalnemex.strategy.shield.ShieldSetModel>().ShieldInstance = new jalnemex.strategy.shield.ShieldMutableModel();
			Get<jalnemex.strategy.entity.storage.StorageSetModel>().Initialize();
			Get<jalnemex.strategy.scene.userInterface.EntityInfoViewSetModel>().EntityInfoViewDescriptions = new Dictionary<EntityType, jalnemex.strategy.scene.userInterface.EntityInfoViewImmutableModel>();
		}

		private static string NewFolder()
		{
			return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}

		private T Get<T>()
		{
			return _home.injectionBinder.GetInstance<T>();
		}

		private void NoScriptFailed()
		{
			Assert.DoesNotContain(_printed, line => line.StartsWith("script failed"));
		}

		private EntityMutableModel AddEntity(EntityType type, int level)
		{
			var entities = Get<EntitySetModel>();
			var entity = new EntityMutableModel { ID = entities.GetMaxEntityID() + 1, Type = type, Level = level, EntityState = EntityStateType.Idle };
			entities.AddEntity(entity);
			return entity;
		}

		/// <summary>
		/// The missions load as the home site's load sequence ends, through LoadMissionsCommand.
		/// </summary>
		private void LoadMissions()
		{
			_home.commandBinder.Bind<LoadMissionsTestSignal>().To<LoadMissionsCommand>();
			Get<LoadMissionsTestSignal>().Dispatch();
		}

		[Fact]
		public void AddedExperienceRaisesTheLevelAndAnnouncesIt()
		{
			StartGame();
			var experience = Get<ExperienceSetModel>();
			int levelUps = 0;
			Get<PlayerLevelChangedSignal>().AddListener(() => levelUps++);

			Get<AddExperienceSignal>().Dispatch(40);

			NoScriptFailed();
			Assert.Equal(40, experience.Experience);
			Assert.Equal(2, experience.Level);
			Assert.Equal(1, levelUps);
			Assert.Equal(10, experience.GetCurrentLevelAccumulatedExperience());
			Assert.Equal(70, experience.GetRequiredExperienceForNextLevel());
			Assert.Equal(10, experience.ExperienceAwardDescriptions[EntityType.Headquarters].GetExperience(0));
		}

		[Fact]
		public void ExperienceJumpsSeveralLevelsAtOnceAndStopsAtTheMaxLevel()
		{
			StartGame();
			var experience = Get<ExperienceSetModel>();
			int levelUps = 0;
			Get<PlayerLevelChangedSignal>().AddListener(() => levelUps++);

			Get<AddExperienceSignal>().Dispatch(5);
			Assert.Equal(1, experience.Level);
			Assert.Equal(0, levelUps);

			Get<AddExperienceSignal>().Dispatch(1000);
			Assert.Equal(4, experience.Level);
			Assert.Equal(1, levelUps);
			Assert.Equal(0, experience.GetRequiredExperienceForNextLevel());

			// At the max level experience is no longer added.
			Get<AddExperienceSignal>().Dispatch(10);
			Assert.Equal(1005, experience.Experience);
			NoScriptFailed();
		}

		[Fact]
		public void ExperienceAndTheProfileAreReadBackAfterARestartWithoutTheServer()
		{
			StartGame(NewFolder());
			Get<AddExperienceSignal>().Dispatch(40);
			string id = Get<PlayerProfileModel>().ID;
			_player.Server.Stop();

			var offline = new GamePlayer(_printed.Add, _player.Server);
			offline.Run(30);

			var loading = (SignalContext)offline.ContextOf("Loading");
			Assert.Equal(40, loading.injectionBinder.GetInstance<ExperienceSetModel>().Experience);
			Assert.False(string.IsNullOrEmpty(id));
			Assert.Equal(id, loading.injectionBinder.GetInstance<PlayerProfileModel>().ID);
		}

		[Fact]
		public void ARequestedSoundPlaysOnAnAudioSourceOfTheLoadingSceneAndTheSettingsStopIt()
		{
			StartGame();
			Get<ChangeSoundEffectSettingSignal>().Dispatch(true);
			Get<PlaySoundTypeSignal>().Dispatch(UISoundType.OpenClick);
			var effects = _player.LoadingRoot.GetComponent<UnityEngine.AudioSource>();
			Assert.True(effects.isPlaying);
			Assert.Equal(Get<SoundSetModel>().GetDescription(UISoundType.OpenClick).Volume, effects.volume);
			Assert.Equal(Path.GetFileName(Get<SoundSetModel>().GetDescription(UISoundType.OpenClick).Path), effects.clip.name);

			// Music on plays the home screen's ambience; off stops it, as effects off stops the effects.
			Get<ChangeMusicSettingSignal>().Dispatch(true);
			var ambience = _player.LoadingRoot.GetComponentsInChildren<UnityEngine.AudioSource>()[1];
			Assert.True(ambience.isPlaying);
			Get<ChangeMusicSettingSignal>().Dispatch(false);
			Get<ChangeSoundEffectSettingSignal>().Dispatch(false);
			Assert.False(ambience.isPlaying);
			Assert.False(effects.isPlaying);
			NoScriptFailed();
		}

		[Fact]
		public void PowerIsRecalculatedFromBuildingsAndAddedForGains()
		{
			StartGame();
			AddEntity(EntityType.Headquarters, 1);
			AddEntity(EntityType.GoldMine, 0);
			// A level past the end of the table gives no power.
			AddEntity(EntityType.GoldMine, 9);
			var statistics = Get<jalnemex.strategy.StatisticsModel>();

			Get<RecalculatePowerAmountSignal>().Dispatch();
			Assert.Equal(250 + 10, statistics.Power);
			Assert.Equal(statistics.Power, statistics.TempPower);

			Get<AddPowerAmountSignal>().Dispatch("Gold mine construction completed", 20);
			Assert.Equal(280, statistics.Power);
			Assert.Equal(260, statistics.TempPower);
			NoScriptFailed();
		}

		[Fact]
		public void AlertsAreBuiltFromTheirFormatAndDisplayed()
		{
			StartGame();
			var shown = new List<(string, AlertType)>();
			Get<DisplayMessageSignal>().AddListener((message, type) => shown.Add((message, type)));
			var construct = Get<ConstructAlertMessageSignal>();

			construct.Dispatch(AlertMessageType.UpgradeTo, new List<object> { "Gold mine", 3 });
			Assert.Equal(new[] { ("Upgrade Gold mine to level 3", AlertType.Warning) }, shown);

			// A wrong number of parts, or a message type without a row, shows nothing.
			construct.Dispatch(AlertMessageType.UpgradeTo, new List<object> { "Gold mine" });
			construct.Dispatch(AlertMessageType.ShieldLocked, new List<object>());
			Assert.Single(shown);

			// Static text is shown as passed, with its alert type.
			construct.Dispatch(AlertMessageType.StaticText, new List<object> { "Not enough gold", "Error" });
			Assert.Equal(("Not enough gold", AlertType.Error), shown[1]);

			// No alerts while the tutorial runs.
			Get<Tutorial>().Active = true;
			construct.Dispatch(AlertMessageType.AllBuildingsBuilt, new List<object>());
			Assert.Equal(2, shown.Count);
			NoScriptFailed();
		}

		[Fact]
		public void SettingsChangeSoundsAndQualityAndAreSavedAndLoadedBack()
		{
			string folder = NewFolder();
			StartGame(folder);
			var settings = Get<SettingsModel>();
			// The defaults when nothing is saved: music and effects off, high definition on.
			Assert.False(settings.MusicEnabled);
			Assert.True(settings.HighDefinitionEnabled);
			var sounds = new List<(SoundImmutableModelBase, SoundBehaviourType)>();
			Get<ExecuteRequestedSoundSignal>().AddListener((sound, behaviour, delay) => sounds.Add((sound, behaviour)));

			Get<ChangeMusicSettingSignal>().Dispatch(true);
			Get<ChangeSoundEffectSettingSignal>().Dispatch(true);
			Get<ChangedQualitySettingSignal>().Dispatch(false);
			Get<PlaySoundTypeSignal>().Dispatch(UISoundType.OpenClick);
			Get<PlayBuildingSoundSignal>().Dispatch(EntityType.Headquarters, BuildingSoundType.OnSelection);
			Get<PlayCharacterSoundSignal>().Dispatch(EntityType.Turret, CharacterSoundType.OnAttack);
			Get<PlayProjectileSoundSignal>().Dispatch(EntityType.Turret, ProjectileSoundType.OnFire);
			// Sounds without a row are not requested.
			Get<PlaySoundTypeSignal>().Dispatch(UISoundType.CollectGold);
			Get<PlayBuildingSoundSignal>().Dispatch(EntityType.GoldMine, BuildingSoundType.OnSelection);

			NoScriptFailed();
			Assert.True(settings.MusicEnabled);
			Assert.True(settings.SoundEffectsEnabled);
			Assert.False(settings.HighDefinitionEnabled);
			Assert.Equal(0, UnityEngine.QualitySettings.GetQualityLevel());
			// Music on plays the home screen's ambience.
			Assert.Equal(5, sounds.Count);
			Assert.Equal("sounds/ambience/Home", ((SoundImmutableModel)sounds[0].Item1).Path);
			Assert.Equal(SoundBehaviourType.Ambience_A, sounds[0].Item2);
			Assert.Equal("sounds/ui/OpenClick", ((SoundImmutableModel)sounds[1].Item1).Path);
			Assert.Equal(SoundBehaviourType.Clip_A, sounds[1].Item2);
			Assert.Equal("sounds/buildings/HeadquartersSelect", ((BuildingSoundImmutableModel)sounds[2].Item1).Path);
			Assert.Equal("sounds/characters/TurretAttack", ((CharacterSoundImmutableModel)sounds[3].Item1).Path);
			Assert.Equal("sounds/projectiles/TurretFire", ((ProjectileSoundImmutableModel)sounds[4].Item1).Path);

			StartGame(folder);
			settings = Get<SettingsModel>();
			Assert.True(settings.MusicEnabled);
			Assert.True(settings.SoundEffectsEnabled);
			Assert.False(settings.HighDefinitionEnabled);
			NoScriptFailed();
		}

		[Fact]
		public void TheApplicationModelRecordsTheFirstLaunchPrivacyFocusAndPlayTimeAndIsLoadedBack()
		{
			string folder = NewFolder();
			StartGame(folder);
			var application = Get<ApplicationModel>();
			// The first start records itself.
			Assert.False(application.LoadedForFirstTime);
			Assert.Equal(1, application.Sessions);
			Assert.InRange(application.CreatedTime, DateTime.Now.AddMinutes(-5), DateTime.Now);

			Get<ApplicationPrivacyPolicyAccpetedSignal>().Dispatch();
			Assert.True(application.PrivacyAccepted);

			// Each second of play counts towards the play time and the idle time.
			var loading = Get<LoadingModel>();
			int idle = loading.TimeIdle, played = application.GameplayTimeInSeconds;
			_player.Frames(2, 1f);
			Assert.Equal(played + 2, application.GameplayTimeInSeconds);
			Assert.Equal(idle + 2, loading.TimeIdle);
			Get<jalnemex.strategy.scene.loading.ResetIdlingSignal>().Dispatch();
			Assert.Equal(0, loading.TimeIdle);

			// Losing focus stamps the time and saves the model.
			var before = DateTime.Now;
			Get<ApplicationLostFocusSignal>().Dispatch();
			int saved = application.GameplayTimeInSeconds;
			Assert.True(application.FocusLost >= before);
			Get<ApplicationRegainedFocusSignal>().Dispatch();
			NoScriptFailed();

			StartGame(folder);
			var loaded = Get<ApplicationModel>();
			Assert.False(loaded.LoadedForFirstTime);
			Assert.True(loaded.PrivacyAccepted);
			Assert.Equal(1, loaded.Sessions);
			// Loaded back, the play time goes on from the saved one, by the seconds that this start ticked as the first did.
			Assert.Equal(saved + played, loaded.GameplayTimeInSeconds);
			Assert.Equal(application.CreatedTime, loaded.CreatedTime);
			NoScriptFailed();
		}

		[Fact]
		public void ContractTimersRunToTheirEndOrAreSpedUp()
		{
			StartGame();
			var service = Get<ContractService>();
			var contracts = Get<jalnemex.core.repositories.ICrudRepository<Contract>>();
			var collected = new List<Contract>();
			Get<ContractCollectedSignal>().AddListener(collected.Add);
			var mine = AddEntity(EntityType.GoldMine, 1);
			var hq = AddEntity(EntityType.Headquarters, 1);

			var timed = new Contract { Type = ContractType.Downgrade, EntityId = mine.ID, Duration = 60 };
			service.CreateContract(timed);
			Get<ContractLaunchSignal>().Dispatch(timed);
			Assert.Equal(ContractState.Running, timed.State);
			Assert.InRange(service.TimeLeftSeconds(timed), 58, 60);

			// A second passes with time left: the contract keeps running.
			_player.Frames(1, 1f);
			Assert.Equal(ContractState.Running, timed.State);

			// Once the time is up the next second finishes it; a downgrade is not collected on its
			// own, but when the player collects it.
			service.CheatTimeSpan = TimeSpan.FromSeconds(61);
			_player.Frames(1, 1f);
			Assert.Equal(ContractState.Finished, timed.State);
			Assert.Empty(collected);
			Get<ContractCollectSignal>().Dispatch(timed);
			Assert.Equal(ContractState.Collected, timed.State);
			Assert.Equal(new[] { timed }, collected);
			Assert.DoesNotContain(timed, contracts.Items());

			// A speed-up finishes a running contract at once.
			var spedUp = new Contract { Type = ContractType.Downgrade, EntityId = hq.ID, Duration = 3600 };
			service.CreateContract(spedUp);
			Get<ContractLaunchSignal>().Dispatch(spedUp);
			service.SpeedUpContract(hq.ID);
			Assert.Equal(ContractState.Finished, spedUp.State);
			Get<ContractCollectSignal>().Dispatch(spedUp);
			Assert.Equal(2, collected.Count);
			Assert.Equal(0, contracts.Count());
			NoScriptFailed();
		}

		[Fact]
		public void QuestsAreTrackedAsThePlayerActsCompletedAndCollectedForTheirRewards()
		{
			StartGame();
			var quests = Get<Quests>();
			var completed = new List<Task>();
			var collected = new List<Task>();
			Get<TaskCompletedSignal>().AddListener(completed.Add);
			Get<TaskCollectedSignal>().AddListener(collected.Add);

			LoadMissions();
			Assert.True(quests.Loaded);
			var task = quests.Categories["Profile"][0].ActiveTask;
			Assert.Equal("name-yourself", task.Id);
			// The daily exploration tasks are generated.
			var daily = quests.GetExploration(Quests.ExplorationDaily);
			Assert.Equal(2, daily.ActiveTasks.Count);

			Get<jalnemex.strategy.playerProfile.controller.ChangePlayerNameSignal>().Dispatch("Ayla");
			Assert.Equal(new[] { task }, completed);
			Assert.True(task.Collectable);
			Assert.Contains("name-yourself", Get<jalnemex.strategy.player.PlayerModel>().TasksCollectible);

			task.Collect();
			Assert.Equal(new[] { task }, collected);
			// The reward is experience.
			Assert.Equal(20, Get<ExperienceSetModel>().Experience);
			Assert.True(quests.IsTaskDone("name-yourself"));
			Assert.DoesNotContain("name-yourself", Get<jalnemex.strategy.player.PlayerModel>().TasksCollectible);

			// A gold mine built completes the building quest.
			var build = quests.Categories["Build & Upgrade"][0].ActiveTask;
			var mine = AddEntity(EntityType.GoldMine, 1);
			Get<jalnemex.strategy.entity.construction.EntityConstructedSignal>().Dispatch(mine.ID);
			Assert.True(build.Collectable);

			// A single-player win that unlocks the level after the quest's level completes it.
			var campaign = quests.Categories["Battle"][0].ActiveTask;
			var unlocked = Get<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerLevelUnlocked>();
			Get<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleSetModel>().LastUnlockedLevelID = 2;
			unlocked.Dispatch(2);
			Assert.False(campaign.Collectable);
			Get<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleSetModel>().LastUnlockedLevelID = 3;
			unlocked.Dispatch(3);
			Assert.True(campaign.Collectable);
			Assert.Equal(3, completed.Count);
			NoScriptFailed();
		}

		[Fact]
		public void TheMissionsOpenOnTheBaseQuestsTab()
		{
			StartGame();
			var root = ((UnityEngine.GameObject)_home.contextView).transform;

			root.Find("UI/SafeArea/Home/MissionsButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			_player.Frames(2);

			var missions = root.Find("UI/SafeArea/Missions").GetComponent<jalnemex.strategy.scene.userInterface.MissionsView>();
			Assert.Equal(jalnemex.strategy.scene.userInterface.MissionTabType.BaseQuests, missions.TabType);
			Assert.True(missions.Content.transform.childCount > 0);

			// A quest's row shows its rewards' screen; closed, the screen hides the quest's texts with it.
			var task = missions.Content.GetComponentInChildren<jalnemex.strategy.scene.userInterface.MissionTask>();
			task.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(task.TaskName.text, missions.RewardTaskName.text);
			Assert.True(missions.RewardTaskName.gameObject.activeInHierarchy);
			missions.RewardsScreenClose.onClick.Invoke();
			Assert.False(missions.RewardTaskName.gameObject.activeInHierarchy || missions.RewardTaskDescription.gameObject.activeInHierarchy || missions.RewardsHolder.activeInHierarchy);
			NoScriptFailed();
		}

		[Fact]
		public void TheBoostQuestCompletesWhenAGoldMineIsBoosted()
		{
			StartGame();
			var task = Get<Quests>().Categories["Build & Upgrade"][1].ActiveTask;
			AddEntity(EntityType.Headquarters, 0);
			var mine = AddEntity(EntityType.GoldMine, 0);
			var ruby = jalnemex.strategy.currency.CurrencyType.Ruby;
			Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[ruby] = new jalnemex.strategy.currency.CurrencyMutableModel(ruby, 10);
			Assert.False(task.Collectable);

			// The boost popup's button buys the boost of the mine that its menu selected.
			Get<jalnemex.strategy.entity.boost.SelectEntityForBoostSignal>().Dispatch(mine.ID);
			Get<jalnemex.strategy.entity.boost.ConfirmSelectedEntityBoostPurchaseSignal>().Dispatch();
			Assert.True(task.Collectable);
			NoScriptFailed();
		}

		[Fact]
		public void TheTutorialStepsThroughItsTasksAndDialogsAndFinishesThenTheQuestsStart()
		{
			StartGame(tutorial: true);
			var tutorial = Get<Tutorial>();
			var quests = Get<Quests>();
			var dialog = Get<jalnemex.strategy.scene.userInterface.CharacterDialogModel>();
			var click = Get<jalnemex.strategy.scene.userInterface.CharacterDialogClickSignal>();
			int finished = 0;
			Get<TutorialFinishedSignal>().AddListener(() => finished++);

			// The first task's dialog shows, a line a click.
			Assert.Equal("Welcome, commander!", dialog.Text);
			click.Dispatch();
			Assert.Equal("What is your name?", dialog.Text);
			click.Dispatch();
			Assert.True(tutorial.Active);
			// The quests wait for the end of the tutorial.
			Assert.False(quests.Loaded);

			// Naming the player completes the task; the last task's dialog then ends the tutorial.
			Get<jalnemex.strategy.playerProfile.controller.ChangePlayerNameSignal>().Dispatch("Ayla");
			Assert.Equal("Well done.", dialog.Text);
			Assert.True(tutorial.Active);
			click.Dispatch();

			Assert.False(tutorial.Active);
			Assert.Equal(1, finished);
			Assert.True(Get<jalnemex.strategy.player.PlayerService>().Model.TutorialCompleted);
			Assert.True(quests.Loaded);
			NoScriptFailed();
		}

		[Fact]
		public void ANewPlayerNamesItselfInTheTutorialAndFinishesIt()
		{
			StartGame(tutorial: true);
			var popups = ((UnityEngine.GameObject)_home.contextView).transform.Find("UI/SafeArea");
			Action clickDialog = () =>
			{
				popups.Find("CharacterDialog").GetComponent<jalnemex.strategy.scene.userInterface.CharacterDialogView>().BackgroundButton.onClick.Invoke();
				_player.Frames(2);
			};

			// The welcome's two lines, then the name popup of the tutorial's Name task.
			clickDialog();
			clickDialog();
			var name = popups.Find("PlayerName").GetComponent<jalnemex.strategy.scene.userInterface.PlayerNameView>();
			name.NameInput.text = "Ayla";
			name.ConfirmButton.onClick.Invoke();
			_player.Frames(2);
			Assert.Equal("Ayla", Get<PlayerProfileModel>().Name);
			clickDialog();

			Assert.False(Get<Tutorial>().Active);
			Assert.True(Get<jalnemex.strategy.player.PlayerService>().Model.TutorialCompleted);
			NoScriptFailed();
		}

		[Fact]
		public void DailyExplorationsAreStartedFinishedAndCollectedAndTheDailyResetGeneratesNewOnes()
		{
			StartGame();
			var quests = Get<Quests>();
			LoadMissions();
			var daily = quests.GetExploration(Quests.ExplorationDaily);
			// A new player has no last daily generation, so the start's first frame made a new batch.
			Assert.NotEmpty(daily.ActiveTasks);
			Assert.True(quests.DailyResetTime > DateTime.Now);
			var finished = new List<ExplorationTask>();
			Get<ExplorationTaskFinishedSignal>().AddListener(finished.Add);

			// An exploration runs for its duration; a speed-up brings its end forward.
			var exploration = (ExplorationTask)daily.ActiveTasks[0];
			exploration.Start();
			Assert.Same(exploration, quests.GetActiveExplorationTask(Quests.ExplorationDaily));
			_player.Frames(1);
			Assert.Empty(finished);
			exploration.Speedup(exploration.Duration + 1);
			_player.Frames(1);
			Assert.Equal(new[] { exploration }, finished);
			Assert.True(exploration.Collectable);
			exploration.Collect();
			Assert.Equal(exploration.Rewards[jalnemex.strategy.currency.CurrencyType.Experience], Get<ExperienceSetModel>().Experience);
			Assert.Single(daily.ActiveTasks);

			var before = new List<Task>(daily.ActiveTasks);
			int generated = 0;
			Get<NewDailyGeneratedSignal>().AddListener(() => generated++);

			// The signal that the bought reset's purchase dispatches.
			Get<RequestDailyResetSignal>().Dispatch();

			NoScriptFailed();
			Assert.Equal(1, generated);
			Assert.Equal(2, daily.ActiveTasks.Count);
			Assert.DoesNotContain(daily.ActiveTasks, before.Contains);
			Assert.True(quests.TimeUntilDailyReset.TotalHours > 0);
		}

		[Fact]
		public void AResearchStillAdvancesItsTaskAfterABattleHasLoadedTheHomeSiteAgain()
		{
			// Another player's install, whose base is the opponent that the battle selection's find-match button attacks.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", NewFolder());
			_player = new GamePlayer(line => { });
			_player.Run(300);
			StartGame(NewFolder());
			foreach (var currency in new[] { jalnemex.strategy.currency.CurrencyType.Gold, jalnemex.strategy.currency.CurrencyType.Water })
			{
				Get<jalnemex.strategy.currency.CurrencySetModel>().CurrencyInstances[currency] = new jalnemex.strategy.currency.CurrencyMutableModel(currency, 100);
			}
			AddEntity(EntityType.Headquarters, 0);
			Get<jalnemex.strategy.scene.userInterface.UIControllerNew>().Show(jalnemex.strategy.scene.userInterface.UserInterfaceStateType.BattleSelection);
			_player.Frames(2);
			((UnityEngine.GameObject)_home.contextView).transform.Find("UI/SafeArea/BattleSelection/MultiplayerView/FindMatchButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			_player.Frames(130);
			Assert.NotNull(_player.ContextOf("BattleSite"));
			((SignalContext)_player.ContextOf("Loading")).injectionBinder.GetInstance<jalnemex.strategy.scene.homesite.LoadHomeSiteSignal>().Dispatch();
			_player.Frames(200);
			_home = (SignalContext)_player.ContextOf("HomeSite");
			AddEntity(EntityType.ArmyLaboratory, 1);
			Get<IComponentRepository<ResearchMutableModel, ResearchType>>().Update(new ResearchMutableModel { Type = ResearchType.ArmyCampCapacity, Level = 0 });
			var task = Get<TaskService>().Create("Research");
			task.Load(LitJson.JsonMapper.ToObject("{\"research\": \"ArmyCampCapacity\", \"level\": 1, \"subtasks\": []}"));
			var done = new List<Task>();
			task.OnDone = done.Add;
			task.Start();

			// The missions, made at the start, hear the research finished in the home site loaded again.
			Get<UpgradeResearchTypeSignal>().Dispatch(ResearchType.ArmyCampCapacity, false);
			Assert.Equal(new[] { task }, done);
			NoScriptFailed();
		}
	}
}
