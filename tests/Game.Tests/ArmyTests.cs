/*
 * Drives the army features of the game end to end. Each test starts a fresh game with its own
 * persistent folder and sets up a base with an army camp, a training center and a laboratory, plus
 * 1000 water and 50 rubies. It then fires the signals and UI clicks that the screens use and
 * checks currencies, contracts, units and research through models resolved from the home site's
 * injection binder. Start must come first in every test, because it sets the player and homeSite
 * fields that Get, Run and Amount read. A second Start with the folder and server of the first one
 * stands for a later run of the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.contracts.controller;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.entity.trainingCenter.controller;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.command.impl;
using Xunit;

namespace Game.Tests
{
	public class ArmyTests
	{
		/// <summary>
		/// Replaced by each Start, so Get, Run and Amount always work on the context of the latest
		/// run.
		/// </summary>
		private HomeSiteContext homeSite;
		private GamePlayer player;

		/// <summary>
		/// Starts the game and sets up the player's base as its load does: an army camp (level 0,
		/// room for 10 housing), a training center (ID 2) and an army laboratory (ID 3), each of
		/// level 0, 1000 water and 50 rubies, and the base's models that the jobs read. A next run
		/// passes the persistent folder and the game server of the run before.
		/// </summary>
		private string Start(string persistentPath = null, GameServerStandIn.GameServer server = null)
		{
			// A unique temp folder per test keeps one test's saved data away from another. A later
			// run passes the same path so it can read back what the earlier run saved.
			persistentPath = persistentPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			// The variable is process-wide and each Start overwrites it, so it is set before the
			// player is created.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistentPath);
			// The game's printed lines are collected only to serve as the failure message when the
			// home site context is missing.
			var printed = new List<string>();
			player = new GamePlayer(printed.Add, server);
			// The server gives a new player an empty layout: this base's buildings are set up below.
			player.Server.UpdateDefaultLayout(new Dictionary<string, string> { { "Layout", "[]" } });
			player.Run(300);
			homeSite = (HomeSiteContext)player.ContextOf("HomeSite");
			Assert.True(homeSite != null, string.Join("\n", printed));
			var entities = Get<EntitySetModel>();
			// The IDs matter to the tests: 1 is the camp that trained units name as HomeBuilding,
			// 2 is the training center passed to UnlockArmyEntitiesSignal, and 3 is the
			// laboratory.
			entities.AddEntity(new EntityMutableModel { ID = 1, Type = EntityType.ArmyCamp, Level = 0, EntityState = EntityStateType.Idle });
			entities.AddEntity(new EntityMutableModel { ID = 2, Type = EntityType.TrainingCenter, Level = 0, EntityState = EntityStateType.Idle });
			entities.AddEntity(new EntityMutableModel { ID = 3, Type = EntityType.ArmyLaboratory, Level = 0, EntityState = EntityStateType.Idle });
			// Replacing the whole dictionary leaves only Water and Ruby, and the tests' cost
			// checks are differences from these 1000 and 50.
			Get<CurrencySetModel>().CurrencyInstances = new Dictionary<CurrencyType, CurrencyMutableModel>
			{
				{ CurrencyType.Water, new CurrencyMutableModel(CurrencyType.Water, 1000) },
				{ CurrencyType.Ruby, new CurrencyMutableModel(CurrencyType.Ruby, 50) }
			};
			Get<StorageSetModel>().Initialize();
			Get<TimeConversionSetModel>().Initialize();
			Get<PurchaseModel>().Initialize();
			Get<SoundSetModel>().UISoundDescriptions = new Dictionary<UISoundType, SoundImmutableModel>();
			Run(new InitializeTrainingCenterModelCommand());
			return persistentPath;
		}

		private T Get<T>()
		{
			// Resolves anew on each call. With this binder, a singleton or value binding gives the
			// shared instance, any other binding gives a new object each time, and a type with no
			// binding throws an InjectionException.
			return homeSite.injectionBinder.GetInstance<T>();
		}

		/// <summary>
		/// Runs a loading command of the base, as the home site's load sequence does.
		/// </summary>
		private void Run(Command command)
		{
			// Fills the command's [Inject] properties from the home site's bindings and calls its
			// [PostConstruct] methods before Execute.
			homeSite.injectionBinder.injector.Inject(command);
			command.Execute();
		}

		/// <summary>
		/// Throws KeyNotFoundException for any currency other than the two that Start puts in.
		/// </summary>
		private int Amount(CurrencyType type) => Get<CurrencySetModel>().CurrencyInstances[type].Amount;

		private UnitTypeData Unlock(EntityType type)
		{
			// Adds the troop type at level 0 and returns the same object; the research tests watch
			// its Level change through this reference.
			var data = new UnitTypeData { EntityType = type, Level = 0 };
			Get<IComponentRepository<UnitTypeData, EntityType>>().Add(data);
			return data;
		}

		[Fact]
		public void QueuedTroopsAreChargedRefundedWhenCancelledAndArriveInTheArmyCampWhenFinishedNow()
		{
			Start();
			var gunner = Unlock(EntityType.Gunner);

			// The same type ID three times queues three gunners, one contract each.
			Get<ArmyUnitPurchaseRequestSignal>().Dispatch(new List<int> { gunner.ID, gunner.ID, gunner.ID });
			var contracts = new List<Contract>();
			Get<ContractService>().GetTroopContracts(contracts);
			Assert.Equal(3, contracts.Count);
			// 1000 − 925 = 75 water for three, so a gunner costs 25.
			Assert.Equal(925, Amount(CurrencyType.Water));

			// The army queue cancels a troop with a refund request, then the cancel.
			Get<ArmyUnitPurchaseRefundRequestSignal>().Dispatch(contracts[2].TargetEntity);
			Get<ContractController>().CancelContract(contracts[2]);
			// One gunner's 25 comes back: 925 + 25 = 950.
			Assert.Equal(950, Amount(CurrencyType.Water));
			Assert.Equal(2, Get<ContractService>().GetTroopContractsCount());

			Get<ConfirmFinishNowTrainTroopsSignal>().Dispatch();
			Assert.Equal(0, Get<ContractService>().GetTroopContractsCount());
			// Finishing the two remaining troops now costs 1 of the 50 rubies.
			Assert.Equal(49, Amount(CurrencyType.Ruby));
			var units = new List<UnitRuntimeData>();
			Get<UnitService>().GetUnitsByType(EntityType.Gunner, units);
			Assert.Equal(2, units.Count);
			// 1 is the army camp's ID from Start.
			Assert.All(units, unit => Assert.Equal(1, unit.HomeBuilding));
			// 10 housing − 2 gunners = 8, so a gunner takes one housing.
			Assert.Equal(8, Get<UnitService>().GetAvailableHousingSpace());
		}

		[Fact]
		public void AQueueOfTroopsLeftForItsWholeTimeIsAllTrainedAndMovesIntoTheCampsAsFarAsTheirRoomAllows()
		{
			Start();
			Unlock(EntityType.Gunner);
			Get<UIControllerNew>().Show(UserInterfaceStateType.TrainingCenter);
			// The frames run before the screen's objects are looked up below.
			player.Frames(2);
			// Twelve presses of the gunner's button on the training center's screen; the camp has room for ten.
			var button = ((UnityEngine.GameObject)homeSite.contextView).transform.Find("UI/SafeArea/TrainingCenter/TrainPanel/Troop0/_repeatableTroopClickButton").GetComponent<RepeatableClickButton>();
			// Each press is a down then an up and queues one troop: 12 contracts, more than the
			// camp's 10 but within the 20 that training allows.
			for (int i = 0; i < 12; i++)
			{
				button.OnPointerDown(null);
				button.OnPointerUp(null);
			}
			player.Frames(2, 1f);
			var contracts = new List<Contract>();
			Get<ContractService>().GetTroopContracts(contracts);
			Assert.Equal(12, contracts.Count);
			// With the camps' room taken, the room left is hidden with its row's text, a waiting
			// row's time with its fill, and the locked troop's price with its unlocked panel.
			var train = button.transform.parent.parent;
			Assert.False(train.Find("Queue/QueuRowTextTransform").gameObject.activeSelf);
			Assert.False(train.Find("Queue/QueuRowTextTransform/QueuRowAmountLeft").gameObject.activeInHierarchy);
			var waiting = train.GetComponentsInChildren<QueueItem>().Last().transform;
			Assert.False(waiting.Find("_fillPanel").gameObject.activeSelf);
			Assert.False(waiting.Find("_fillPanel/_timeTextField").gameObject.activeInHierarchy);
			Assert.False(train.Find("Troop1/_unlockedTroopPanel").gameObject.activeSelf);
			Assert.False(train.Find("Troop1/_unlockedTroopPanel/_priceTextField").gameObject.activeInHierarchy);

			// The game is away for the whole queue's time.
			Get<ContractService>().CheatTimeSpan = TimeSpan.FromSeconds(contracts.Sum(contract => contract.Duration) + 1);
			player.Frames(2, 1f);

			var units = new List<UnitRuntimeData>();
			Get<UnitService>().GetUnitsByType(EntityType.Gunner, units);
			// Only 10 move in: one housing each in a camp with room for 10.
			Assert.Equal(10, units.Count);
			contracts.Clear();
			Get<ContractService>().GetTroopContracts(contracts);
			// 12 − 10 = 2 without room remain as finished contracts.
			Assert.Equal(2, contracts.Count);
			Assert.All(contracts, contract => Assert.Equal(ContractState.Finished, contract.State));
		}

		[Fact]
		public void TrainingFillsUpToTwiceTheCampsRoomAndIsRefusedBeyondIt()
		{
			Start();
			var gunner = Unlock(EntityType.Gunner);
			// Kept so the same camp can be put back under ID 1 below.
			var camp = Get<EntitySetModel>().EntityInstances[1];

			// Without an army camp there is no room at all.
			Get<EntitySetModel>().EntityInstances.Remove(1);
			Get<ArmyUnitPurchaseRequestSignal>().Dispatch(new List<int> { gunner.ID });
			Assert.Equal(0, Get<ContractService>().GetTroopContractsCount());
			// Refused before any charge: no contract is made and the water is still 1000.
			Assert.Equal(1000, Amount(CurrencyType.Water));

			// 25 asked, 20 fit (10 housing, doubled by the training center): those are charged.
			Get<EntitySetModel>().EntityInstances.Add(1, camp);
			var gunners = new List<int>();
			for (var i = 0; i < 25; i++)
				gunners.Add(gunner.ID);
			Get<ArmyUnitPurchaseRequestSignal>().Dispatch(gunners);
			Assert.Equal(20, Get<ContractService>().GetTroopContractsCount());
			// 20 × 25 = 500 water charged; the 5 that did not fit cost nothing.
			Assert.Equal(500, Amount(CurrencyType.Water));

			// A 21st troop is refused and nothing is charged.
			Get<ArmyUnitPurchaseRequestSignal>().Dispatch(new List<int> { gunner.ID });
			Assert.Equal(20, Get<ContractService>().GetTroopContractsCount());
			Assert.Equal(500, Amount(CurrencyType.Water));
		}

		[Fact]
		public void ATrainingCenterUnlocksTheTroopTypesOfItsLevelOnce()
		{
			Start();
			var unitTypes = Get<IComponentRepository<UnitTypeData, EntityType>>();

			// 2 is the training center's ID; at its level 0 only the gunner is unlocked.
			Get<UnlockArmyEntitiesSignal>().Dispatch(2);
			Assert.Equal(0, unitTypes.GetByOwner(EntityType.Gunner).Level);
			Assert.Null(unitTypes.GetByOwner(EntityType.Goliath));

			Get<EntitySetModel>().EntityInstances[2].Level = 1;
			// Dispatched twice at level 1, yet Count stays at 2 (gunner and goliath), so an unlock
			// is never added twice.
			Get<UnlockArmyEntitiesSignal>().Dispatch(2);
			Get<UnlockArmyEntitiesSignal>().Dispatch(2);
			Assert.NotNull(unitTypes.GetByOwner(EntityType.Goliath));
			Assert.Equal(2, unitTypes.Count());
			Assert.Equal(1, Get<UnitService>().GetRequiredTrainingCenterLevelForTroop(EntityType.Goliath));
		}

		[Fact]
		public void SelectingATroopTypeShowsItsStatistics()
		{
			Start();
			Get<SelectArmyTroopTypeSignal>().Dispatch(EntityType.Goliath);

			var selected = Get<Selection>().SelectedTroopType;
			Assert.Equal(EntityType.Goliath, selected);
			Assert.Equal(5, Get<UnitService>().GetModelByEntityType(selected).HousingSpace);
			Assert.Equal(120f, Get<UnitService>().GetTimeDescriptionByEntityType(selected).TrainingTimeSec);
		}

		[Fact]
		public void AResearchIsBoughtRunsAndFinishesNowRaisingItsLevel()
		{
			Start();
			// Gives the research a level 0 entry in its repository.
			Get<IComponentRepository<ResearchMutableModel, ResearchType>>().Update(new ResearchMutableModel { Type = ResearchType.ArmyCampCapacity, Level = 0 });

			// 3 is the army laboratory's ID from Start; the price is 1000 − 900 = 100 water.
			Get<ConfirmResearchPurchaseSignal>().Dispatch(ResearchType.ArmyCampCapacity, 3);
			Assert.Equal(900, Amount(CurrencyType.Water));
			var research = Get<ResearchService>().GetCurrentResearch();
			Assert.Equal((int)ResearchType.ArmyCampCapacity, research.ContractSubType);
			Assert.Equal(600, research.Duration);

			Get<ConfirmResearchFinishNowPurchaseSignal>().Dispatch();
			Assert.Null(Get<ResearchService>().GetCurrentResearch());
			// Finishing the 600-second research now costs 2 rubies: 50 − 48.
			Assert.Equal(48, Amount(CurrencyType.Ruby));
			Assert.Equal(1, Get<ResearchService>().GetResearchLevel(ResearchType.ArmyCampCapacity));
			// Level 1 of ArmyCampCapacity raises the camp's 10 housing to 11.
			Assert.Equal(11, Get<UnitService>().GetMaximumHousingSpace());
		}

		[Fact]
		public void ASelectedResearchIsUpgradedInstantlyForRubiesUpToTheLaboratorysCap()
		{
			Start();
			Get<IComponentRepository<ResearchMutableModel, ResearchType>>().Update(new ResearchMutableModel { Type = ResearchType.ArmyCampCapacity, Level = 0 });

			Get<SelectResearchSignal>().Dispatch(ResearchType.ArmyCampCapacity);
			Get<RequestSelectedResearchInstantUpgradePurchaseSignal>().Dispatch();
			Assert.Equal(1, Get<ResearchService>().GetResearchLevel(ResearchType.ArmyCampCapacity));
			// The instant upgrade is paid only in rubies, and the water stays at 1000.
			var rubies = Amount(CurrencyType.Ruby);
			Assert.True(rubies < 50);
			Assert.Equal(1000, Amount(CurrencyType.Water));

			// Level 1 is the cap of a level 0 laboratory.
			Get<RequestSelectedResearchInstantUpgradePurchaseSignal>().Dispatch();
			Assert.Equal(1, Get<ResearchService>().GetResearchLevel(ResearchType.ArmyCampCapacity));
		}

		[Fact]
		public void ARaisedResearchLevelComesBackInTheNextRun()
		{
			var path = Start();
			Get<IComponentRepository<ResearchMutableModel, ResearchType>>().Update(new ResearchMutableModel { Type = ResearchType.ArmyCampCapacity, Level = 0 });
			Get<SelectResearchSignal>().Dispatch(ResearchType.ArmyCampCapacity);
			Get<RequestSelectedResearchInstantUpgradePurchaseSignal>().Dispatch();
			// Writes this run's state into its persistent folder.
			Get<FakeData>().SaveData();

			// Starts again in the same folder with the same server. Start resets buildings and
			// currencies but sets no research level, so the level read next comes from what was
			// saved.
			Start(path, player.Server);

			Assert.Equal(1, Get<ResearchService>().GetResearchLevel(ResearchType.ArmyCampCapacity));
			// 10 + 1, as after the upgrade in the first run.
			Assert.Equal(11, Get<UnitService>().GetMaximumHousingSpace());
		}

		[Fact]
		public void ATroopResearchIsBoughtAndFinishedNowRaisingTheTroopsLevelUpToTheLaboratorysCap()
		{
			Start();
			var gunner = Unlock(EntityType.Gunner);

			// Charged the price of level 1, the level being reached, as the research screen shows it.
			Get<ConfirmResearchPurchaseSignal>().Dispatch(ResearchType.ArmyTroop, gunner.ID);
			Assert.Equal(900, Amount(CurrencyType.Water));
			var research = Get<ResearchService>().GetCurrentResearch();
			Assert.Equal(gunner.ID, research.TargetEntity);
			// The research targets the gunner's type ID and takes 60 seconds; the level rises only
			// when the research finishes.
			Assert.Equal(60, research.Duration);
			Assert.Equal(0, gunner.Level);

			Get<ConfirmResearchFinishNowPurchaseSignal>().Dispatch();
			Assert.Null(Get<ResearchService>().GetCurrentResearch());
			Assert.Equal(1, gunner.Level);

			// Level 1 is the gunner's cap in a level 0 laboratory.
			Get<ConfirmResearchPurchaseSignal>().Dispatch(ResearchType.ArmyTroop, gunner.ID);
			// At the laboratory's cap, no research starts.
			Assert.Null(Get<ResearchService>().GetCurrentResearch());
			// A direct upgrade request at the cap changes neither the level nor the water.
			Get<UpgradeArmyEntityTypeSignal>().Dispatch(gunner.ID, false);
			Assert.Equal(1, gunner.Level);
			Assert.Equal(900, Amount(CurrencyType.Water));
		}

		[Fact]
		public void TheLaboratoryIsSavedAndLoadedBack()
		{
			Start();
			var laboratories = Get<LaboratorySetModel>();
			// The model is taken before the command runs and read after it, so the command fills
			// this same instance.
			Run(new InitializeLaboratorySetModelCommand());
			// The fresh folder holds no saved laboratory yet.
			Assert.Empty(laboratories.LaboratoryInstances);
			Assert.Equal(DialogType.ArmyTroopResearching, laboratories.EntityTypeToReseachDialogType[EntityType.ArmyLaboratory]);
			laboratories.LaboratoryInstances = new Dictionary<int, LaboratoryMutableModel>
			{
				{ 3, new LaboratoryMutableModel(3) { StateType = LaboratoryStateType.Researching, Research = ResearchType.ArmyCosts, TargetID = 7 } }
			};

			// Saves the hand-made laboratory 3, which the next initialize reads back.
			Get<SaveLaboratorySetModelSignal>().Dispatch();
			Run(new InitializeLaboratorySetModelCommand());

			var laboratory = laboratories.LaboratoryInstances[3];
			Assert.Equal(LaboratoryStateType.Researching, laboratory.StateType);
			Assert.Equal(ResearchType.ArmyCosts, laboratory.Research);
			Assert.Equal(7, laboratory.TargetID);
			// 3 is the laboratory's ID; the transition acts on the loaded instance.
			Get<ExecuteLaboratoryStateTransitionSignal>().Dispatch(3, LaboratoryCommandType.ToIdle);
			Assert.Equal(LaboratoryStateType.Idle, laboratory.StateType);
		}

		[Fact]
		public void ABoostBoughtFromTheTrainPanelsBoostButtonShowsItsCountdownOnTheButton()
		{
			Start();
			// The boost needs a headquarters of the config's level.
			Get<EntitySetModel>().AddEntity(new EntityMutableModel { ID = 4, Type = EntityType.Headquarters, Level = 0, EntityState = EntityStateType.Idle });
			Get<UIControllerNew>().Show(UserInterfaceStateType.TrainingCenter);
			player.Frames(2);
			var ui = ((UnityEngine.GameObject)homeSite.contextView).transform.Find("UI/SafeArea");
			var button = ui.Find("TrainingCenter/TrainPanel/TrainBoostButton");
			// Before the purchase, the button shows its cost.
			Assert.True(button.Find("_costPanel").gameObject.activeSelf);

			// The first click opens the boost screen; the purchase itself is the click on that
			// screen's own button.
			button.Find("_boostButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);
			ui.Find("EntityBoost/boostButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			player.Frames(2);

			// The boost cost 10 rubies: 50 − 40.
			Assert.Equal(40, Amount(CurrencyType.Ruby));
			Assert.False(button.Find("_costPanel").gameObject.activeSelf);
			Assert.False(button.Find("_costPanel/_costAmount").gameObject.activeInHierarchy);
			// A day's boost, its seconds left a float (within a few milliseconds a day reads whole).
			Assert.Matches("^(23h|1d 0h)", button.Find("_timeLeftText").GetComponent<TMPro.TextMeshProUGUI>().text);
		}
	}
}
