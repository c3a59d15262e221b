/*
 * Builds the game's root injection setup and the startup order that depends on it. mapBindings
 * binds the UI roots, the file loaders and GameConfigs, then calls bindRepositories, which fills
 * that GameConfigs instance and binds the game-state repositories. It then binds the application
 * model, makes the player's and the enemy's JalnemexContext, and calls bindSharedParts and
 * bindSceneParts; the latter reads the player context bound just before. The StartSignal sequence
 * that closes mapBindings runs its commands one after another. PostLaunch creates or loads the
 * sound, currency, purchase, VIP and offer singletons. Nearly every binding is a cross-context
 * singleton, so scene contexts inject these very instances.
 */
using jalnemex.core.context;
using jalnemex.core.persistance;
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.config;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.dataPath;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.settings;
using jalnemex.strategy.strings;
using strange.extensions.context.api;
using UnityEngine;

namespace jalnemex.strategy.scene.main
{
	/// <summary>
	/// The root context of the Loading scene and the first context of the game. It binds what the
	/// scene contexts take from it and what no other context binds, shared across contexts, and
	/// its StartSignal runs the loading in order:
	/// 1. the UI roots and UIControllerNew, which the scene contexts read from this context;
	/// 2. the file services and the resource descriptions, which every later load reads through;
	/// 3. the configs, then the models that read them: the application model, the settings, the
	/// experience, the sounds, the shield, the store, the speed-up tokens, the leagues and the match
	/// prices;
	/// 4. the player's and the enemy's JalnemexContext with their entity sets, then the shared
	/// models, services, signals and repositories of the game's parts;
	/// 5. the server's addresses and the connection (login and handshake), which the home site's
	/// context reads to load the base;
	/// 6. LoadHomeSiteCommand, which loads the HomeSite scene, whose context starts on its own,
	/// and FinishContextLoadingCommand, which announces that this context has loaded.
	/// </summary>
	public class MainContext : SignalContext
	{
		/// <summary>
		/// Passes the root object and the startup flags straight to SignalContext; no binding is
		/// made here.
		/// </summary>
		public MainContext(MonoBehaviour contextView, ContextStartupFlags flags) : base(contextView, flags)
		{
		}

		/// <summary>
		/// Order inside this method matters wherever a step reads an earlier binding.
		/// bindRepositories gets the GameConfigs instance, and bindSceneParts gets the player's
		/// JalnemexContext, so each call has to stay below the binding it reads.
		/// </summary>
		protected override void mapBindings()
		{
			// Runs the base bindings first, so everything below is added on top of them.
			base.mapBindings();

			// 1. The "UI" child of the Loading scene's root holds SafeArea, where screens open.
			GameObject uiRoot = (contextView as GameObject).transform.Find("UI").gameObject;
			// Cross-context under the name "MAIN-UI", so a scene context that injects a GameObject
			// by that name gets this same Loading-scene object.
			injectionBinder.Bind<GameObject>().To(uiRoot).ToName("MAIN-UI").CrossContext();
			// The same object under "UI", but without CrossContext. Only this context resolves it,
			// which leaves other contexts free to bind a "UI" object of their own.
			injectionBinder.Bind<GameObject>().To(uiRoot).ToName("UI");
			// UIData, UIService and UIControllerNew are one instance each for the whole game. A
			// scene context that injects them gets these, not new ones.
			injectionBinder.Bind<UIData>().ToSingleton().CrossContext();
			injectionBinder.Bind<UIService>().ToSingleton().CrossContext();
			injectionBinder.Bind<UIControllerNew>().ToSingleton().CrossContext();
			// The Loading scene's root stays for the whole game, so it runs the coroutines of the
			// commands and services that are not MonoBehaviours.
			injectionBinder.Bind<ICoroutineRunner>().ToValue((contextView as GameObject).GetComponent<MainContextView>()).CrossContext();

			// 2. Files are read from Resources or the persistent data path as the resource
			// descriptions say.
			injectionBinder.Bind<CSVFileParserService>().ToSingleton().CrossContext();
			// ToValue binds the existing EnumParser.Default object, so every injection receives
			// that one parser rather than a new instance.
			injectionBinder.Bind<EnumParser>().ToValue(EnumParser.Default).CrossContext();
			// A named string binding: a string injected under the name
			// ResourceType.GlobalResourceDescriptions receives this Resources-relative path,
			// written without a file extension.
			injectionBinder.Bind<string>().To("data/global/ResourceDescriptions").ToName(ResourceType.GlobalResourceDescriptions).CrossContext();
			// The three file loaders share IStringFileLoaderService and differ only by their
			// FileLoaderType name, so a reader must name the loader it wants. Generic, Resource
			// and Persistent each map to their own class, and each is one instance shared across
			// contexts.
			injectionBinder.Bind<IStringFileLoaderService>().To<GenericFileLoaderService>().ToSingleton().ToName(FileLoaderType.Generic).CrossContext();
			injectionBinder.Bind<IStringFileLoaderService>().To<ResourceFileLoaderService>().ToSingleton().ToName(FileLoaderType.Resource).CrossContext();
			injectionBinder.Bind<IStringFileLoaderService>().To<PersistentFileLoaderService>().ToSingleton().ToName(FileLoaderType.Persistent).CrossContext();
			// The persistent saver has no interface or name; it is injected by its class.
			injectionBinder.Bind<PersistentFileSaverService>().ToSingleton().CrossContext();
			// The resource set model and its loader and saver are shared singletons, created when
			// a context first asks for them.
			injectionBinder.Bind<ResourceSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<ResourceLoaderService>().ToSingleton().CrossContext();
			injectionBinder.Bind<ResourceSaverService>().ToSingleton().CrossContext();
			// GameConfigs is bound before bindRepositories, which asks the binder for this very
			// instance and adds every config table to it.
			injectionBinder.Bind<GameConfigs>().ToSingleton().CrossContext();
			// This call has to stay below the GameConfigs binding, because its first step is
			// injectionBinder.GetInstance<GameConfigs>() and there must be a binding to get the
			// instance from.
			bindRepositories();

			// 3. Configs, the application model and the settings.
			injectionBinder.Bind<Config>().ToSingleton().CrossContext();
			// The application model, settings, loading state and scene service are shared
			// singletons, each made by whichever context asks first.
			injectionBinder.Bind<ApplicationModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<SettingsModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<LoadingModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<SceneService>().ToSingleton().CrossContext();
			// The signal is shared across contexts and mapped to its command in this context. A
			// dispatch from any scene therefore runs a new SaveApplicationModelCommand here.
			injectionBinder.Bind<SaveApplicationModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<SaveApplicationModelSignal>().To<SaveApplicationModelCommand>();
			// Focus changes of the Loading scene's root, which stays for the whole game.
			injectionBinder.Bind<ApplicationLostFocusSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<ApplicationRegainedFocusSignal>().ToSingleton().CrossContext();
			// The first-load signal is shared like the two focus signals, and each of the three
			// maps to exactly one command below.
			injectionBinder.Bind<ApplicationLoadedForFirstTimeSignal>().ToSingleton().CrossContext();
			// Lost focus runs WaitFocusCommand, regained focus runs RegainFocusCommand, and the
			// first load runs ApplicationLoadedForFirstTimeCommand.
			commandBinder.Bind<ApplicationLostFocusSignal>().To<WaitFocusCommand>();
			commandBinder.Bind<ApplicationRegainedFocusSignal>().To<RegainFocusCommand>();
			commandBinder.Bind<ApplicationLoadedForFirstTimeSignal>().To<ApplicationLoadedForFirstTimeCommand>();
			(contextView as GameObject).GetComponent<MainContextView>().ApplicationFocusChanged += hasFocus =>
			{
				// The handler fetches the signal from the binder at every focus change and gets
				// the same singleton each time: true dispatches the regained signal, false the
				// lost one. The event is subscribed once, while bindings are mapped.
				if (hasFocus) injectionBinder.GetInstance<ApplicationRegainedFocusSignal>().Dispatch();
				else injectionBinder.GetInstance<ApplicationLostFocusSignal>().Dispatch();
			};
			// Bound by its generic interface, so a class that injects IDeserializer of
			// ExperienceAwardImmutableModel from string[] receives
			// ExperienceAwardImmutableModelDeserializer. The typeable set deserializer bound next
			// is a plain shared singleton.
			injectionBinder.Bind<jalnemex.strategy.serialization.IDeserializer<jalnemex.strategy.experience.ExperienceAwardImmutableModel, string[]>>().To<jalnemex.strategy.experience.ExperienceAwardImmutableModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.serialization.TypeableSetModelDeserializer<jalnemex.strategy.experience.ExperienceAwardImmutableModel>>().ToSingleton().CrossContext();
			// The laboratory and currency mutable models get their string-array serializers the
			// same way, through ISerializer keyed by model type. This lets code ask for a
			// serializer by the model alone.
			injectionBinder.Bind<jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.entity.laboratory.LaboratoryMutableModel, string[]>>().To<jalnemex.strategy.entity.laboratory.LaboratoryMutableModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.currency.CurrencyMutableModel, string[]>>().To<jalnemex.strategy.currency.CurrencyMutableModelSerializer>().ToSingleton().CrossContext();

			// 4. The player's and the enemy's models, then the parts that read them.
			BindJalnemexContext(BindingType.Player);
			// The enemy's context is made exactly like the player's; the two differ only by the
			// BindingType name they are bound under.
			BindJalnemexContext(BindingType.Enemy);
			// bindSharedParts only registers bindings and reads none. bindSceneParts reads the
			// player's JalnemexContext binding, so it must stay after
			// BindJalnemexContext(BindingType.Player).
			bindSharedParts();
			bindSceneParts();

			// 3., 5. and 6. The loading, in order, ending in the home site.
			commandBinder.Bind<StartSignal>().InSequence()
				.To<LoadGlobalResourceSetModelDataCommand>()
				.To<LoadConfigCommand>()
				.To<InitializeApplicationModelCommand>()
				.To<jalnemex.strategy.settings.controller.InitializeSettingsModelCommand>()
				.To<InitializeApplicationSettingsCommand>()
				.To<jalnemex.strategy.experience.InitializeExperienceModelCommand>()
				.To<jalnemex.strategy.playerProfile.controller.InitializePlayerProfileModelCommand>()
				.To<jalnemex.strategy.sound.InitializeSoundSetModelCommand>()
				.To<jalnemex.strategy.shield.InitializeShieldModelCommand>()
				.To<jalnemex.strategy.currency.InitializeCurrencyStoreSetModelCommand>()
				.To<jalnemex.strategy.speedUpToken.InitializeSpeedUpTokenSetModelCommand>()
				.To<jalnemex.strategy.league.LoadLeaguesCommand>()
				.To<jalnemex.strategy.multiplayer.InitializeMatchMakingModelCommand>()
				.To<jalnemex.strategy.localization.InitializeLocalizationModelCommand>()
				.To<jalnemex.strategy.http.LoadHttpModelCommand>()
				.To<jalnemex.strategy.http.HttpConnectCommand>()
				.To<LoadHomeSiteCommand>()
				.To<FinishContextLoadingCommand>();
			// A single ContextLoaded instance is shared across contexts, so any context that
			// injects it gets the object made here.
			injectionBinder.Bind<ContextLoaded>().ToSingleton().CrossContext();
		}

		/// <summary>
		/// Once the start's steps have loaded the descriptions and configs, the shop's models read
		/// their files: the currencies, the conversion rates, the VIP status and the offers' cache;
		/// the sound controller starts playing the requested sounds.
		/// </summary>
		public override void PostLaunch()
		{
			// Asking for the instance creates the SoundController singleton now; only this context
			// binds it, so no scene can create it. The returned object is not kept.
			injectionBinder.GetInstance<jalnemex.strategy.sound.SoundController>();
			// CurrencySetModel and PurchaseModel are the shared singletons from bindSharedParts,
			// so the scenes later inject these initialized objects.
			injectionBinder.GetInstance<jalnemex.strategy.currency.CurrencySetModel>().Initialize();
			injectionBinder.GetInstance<PurchaseModel>().Initialize();
			// VipService.Load and SpecialOffersService.Load likewise act on the singletons that
			// the scenes inject.
			injectionBinder.GetInstance<jalnemex.strategy.vip.VipService>().Load();
			injectionBinder.GetInstance<jalnemex.strategy.specialOffers.SpecialOffersService>().Load();
		}

		/// <summary>
		/// The repositories that the game injects and reads through GameConfigs, shared across
		/// contexts. Call it after GameConfigs is bound. Config tables go into GameConfigs, which
		/// LoadGlobalResourceSetModelDataCommand loads at the start, into the very repositories bound
		/// here; the game state's repositories start empty and are filled by FakeData, the server
		/// commands and the scenes' commands.
		/// </summary>
		private void bindRepositories()
		{
			// The GameConfigs singleton bound in mapBindings. Every table below is added to this
			// one object, which the whole game injects.
			var gameConfigs = injectionBinder.GetInstance<GameConfigs>();
			// Comparers for EntityType keys and int keys. Tables keyed by other types pass none,
			// which leaves addConfig's comparer argument at its null default.
			var entityTypes = EntityTypeEqualityComparer.Default;
			var ints = jalnemex.core.collections.IntEqualityComparer.Default;

			// Config tables, one CSV file each: Resources/data/configs/<value type>.csv.
			addConfig(gameConfigs, new EntityViewModelSerializer(), x => x.Type, entityTypes);
			addConfig(gameConfigs, new EntityConstructionDataSerializer(), x => x.Type, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.army.UnitDataSerializer(), x => x.Type, entityTypes);
			// Some tables key entity data by a property named EntityType instead of Type. The
			// lambda has to name the property that the row type really has.
			addConfig(gameConfigs, new jalnemex.strategy.army.UnitPriceDataSerializer(), x => x.EntityType, entityTypes);
			// Keyed by an int Level, so the int comparer is passed instead of the entity-type one.
			addConfig(gameConfigs, new jalnemex.strategy.army.UnitUnlockDataSerializer(), x => x.Level, ints);
			addConfig(gameConfigs, new jalnemex.strategy.army.UnitUpgradeModelCsvSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.ai.targeting.OffenceDataSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.ai.targeting.TargetDataSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.projectile.ProjectileImmutableModelSerializer(), x => x.Type, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.projectile.BuildingProjectileOffsetDataSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.defence.BombDefenceDataSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new StatisticPanelDataSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new DescriptionPanelDataSerializer(), x => x.Type, entityTypes);
			// These keys are neither entity types nor ints, so no comparer is passed. Any later
			// call without a third argument means the same.
			addConfig(gameConfigs, new StatisticFormattingDataSerializer(), x => x.Type);
			addConfig(gameConfigs, new StatisticDescriptionDataSerializer(), x => x.EntityStatisticType);
			addConfig(gameConfigs, new TargetDescriptionDataSerializer(), x => x.TargetType);
			addConfig(gameConfigs, new jalnemex.strategy.entity.construction.ConstructionConfigEntrySerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.upgrade.UpgradeConfigEntrySerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.upgrade.MaxUpgradeConfigEntrySerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.count.BuildingCountConfigEntrySerializer(), x => x.EntityType, entityTypes);
			// Builder rows are keyed by their int Count, so a row is found by a builder count
			// rather than by a type.
			addConfig(gameConfigs, new jalnemex.strategy.entity.builder.BuilderConfigEntrySerializer(), x => x.Count, ints);
			addConfig(gameConfigs, new jalnemex.strategy.entity.health.HealthConfigEntrySerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.collector.CollectorConfigEntrySerializer(), x => x.EntityType, entityTypes);
			// Storage rows are keyed by their Entry property, with no comparer.
			addConfig(gameConfigs, new jalnemex.strategy.entity.storage.StorageConfigEntrySerializer(), x => x.Entry);
			addConfig(gameConfigs, new jalnemex.strategy.entity.armyCamp.ArmyCampConfigSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.boost.EntityBoostConfigSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.stealth.StealthModelSerializer(), x => x.Type, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.obstacle.ObstacleConfigSerializer(), x => x.EntityType, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.entity.obstacle.ObstacleAwardConfigEntrySerializer(), x => x.EntityType, entityTypes);
			// Dialog rows are keyed by their DialogType.
			addConfig(gameConfigs, new jalnemex.strategy.entity.dialog.DialogConfigEntrySerializer(), x => x.DialogType);
			addConfig(gameConfigs, new jalnemex.strategy.repositionCarpets.CarpetSerializer(), x => x.Size, ints);
			// The research info, cost, improvement and unlock rows are keyed by Type or
			// ResearchType without a comparer. Only the rows read by
			// ArmyResearchUnlockDataSerializer are keyed by EntityType.
			addConfig(gameConfigs, new jalnemex.strategy.entity.laboratory.ResearchInfoImmutableModelSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.entity.laboratory.ResearchCostImmutableModelSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.entity.laboratory.ResearchImprovementImmutableModelSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.entity.laboratory.ResearchUnlockDataSerializer(), x => x.ResearchType);
			addConfig(gameConfigs, new jalnemex.strategy.entity.laboratory.ArmyResearchUnlockDataSerializer(), x => x.EntityType, entityTypes);
			// Entity power is keyed by EntityType with the comparer, and research power by Type
			// without one.
			addConfig(gameConfigs, new jalnemex.strategy.power.EntityPowerImmutableSerializer(), x => x.Type, entityTypes);
			addConfig(gameConfigs, new jalnemex.strategy.power.ResearchPowerImmutableSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.repositionCarpets.CarpetSerializer(), x => x.Size, ints);
			// Shield, shield penalty, speed-up token, stash, alert and animation rows are each
			// keyed by their own type field, with no comparer.
			addConfig(gameConfigs, new jalnemex.strategy.shield.ShieldConfigSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.shield.ShieldPenaltyConfigSerializer(), x => x.StateType);
			addConfig(gameConfigs, new jalnemex.strategy.speedUpToken.SpeedupTokenConfigSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.playerStash.StashImmutableSerializer(), x => x.Type);
			addConfig(gameConfigs, new jalnemex.strategy.alerts.AlertConfigSerializer(), x => x.MessageType);
			addConfig(gameConfigs, new jalnemex.strategy.animation.AnimationModelSerializer(), x => x.Type);
			// The VIP tables: levels and day points by int, point and subscription info by their
			// type fields, and bonuses again by an int Level.
			addConfig(gameConfigs, new jalnemex.strategy.vip.VipLevelModelCsvSerializer(), x => x.Level, ints);
			addConfig(gameConfigs, new jalnemex.strategy.vip.VipDayPointsModelCsvSerializer(), x => x.Day, ints);
			addConfig(gameConfigs, new jalnemex.strategy.vip.VipPointsInfoCsvSerializer(), x => x.VipPointType);
			addConfig(gameConfigs, new jalnemex.strategy.vip.VipSubscriptionInfoCsvSerializer(), x => x.VipSubscriptionType);
			addConfig(gameConfigs, new jalnemex.strategy.vip.VipBonusSerializer(), x => x.Level, ints);

			// The animation setups are JSON, {"entries": [...]}: one entry gives a setup per name in
			// its "keys" array.
			gameConfigs.AddRepository(new GameConfigEntry<global::core.spriteanimations.EntityAnimationSetup, string>(x => x.Key)
			{
				// GroupFileLoadPipeline turns one file into many values through its
				// CollectionSerializer. Unlike addConfig's tables, this one is read as JSON, and
				// its values are found by a string Key with no comparer passed.
				Loader = new GroupFileLoadPipeline<global::core.spriteanimations.EntityAnimationSetup>
				{
					// The JSON collection deserializer splits the file into entries and hands each
					// one to the Serializer set on it.
					CollectionSerializer = new Assets.Scripts.serialization.universal.JsonCollectionSmartDeserializer<global::core.spriteanimations.EntityAnimationSetup>
					{
						// EntityAnimationSetupSerializer reads a single entry. The path below,
						// like the ones addConfig builds, names the file without an extension.
						Serializer = new global::core.spriteanimations.EntityAnimationSetupSerializer()
					},
					DataPath = UnityPath.Resources("data/configs/EntityAnimationSetup")
				}
			});
			// The star bonus rewards, a CSV row per currency of a league, are injected by the name
			// "STAR".
			gameConfigs.AddRepository(new GameConfigEntry<jalnemex.strategy.league.LeagueBonusReward, jalnemex.strategy.league.LeagueAddress>(x => x.Address, null, "STAR")
			{
				Loader = new GroupFileLoadPipeline<jalnemex.strategy.league.LeagueBonusReward>
				{
					CollectionSerializer = new jalnemex.strategy.league.LeagueBonusRewardCollectionSerializer(),
					DataPath = UnityPath.Resources("data/league/LeaguesStarBonus")
				}
			});
			// The leagues have no serializer of their own, so this entry has no loader: it is bound
			// and found by address, and LeagueModel fills it as LoadLeaguesCommand loads the table.
			gameConfigs.AddRepository(new GameConfigEntry<jalnemex.strategy.league.LeagueImmutableInfo, jalnemex.strategy.league.LeagueAddress>(x => x.Address));
			// A single JSON object, read through GameConfigs.GetValue.
			gameConfigs.AddRepository(new GameConfigEntrySingle<jalnemex.strategy.entity.builder.BuilderSettingConfig>
			{
				Loader = new SingleFileLoadPipeline<jalnemex.strategy.entity.builder.BuilderSettingConfig>
				{
					Serializer = new jalnemex.strategy.entity.builder.BuilderSettingConfigSerializer(),
					DataPath = UnityPath.Resources("data/configs/BuilderSettingConfig")
				}
			});
			// Hands this context's injectionBinder to GameConfigs so that its tables become
			// injectable. The call comes after the last AddRepository, so every table added above
			// is already in GameConfigs.
			gameConfigs.Bind(injectionBinder);

			// The game state. The unit types' levels are saved and loaded by FakeData, and changed by
			// research and the server; both interfaces give the same repository.
			var unitTypeDatas = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.army.UnitTypeData, EntityType>(x => x.EntityType, entityTypes);
			// One repository object is bound under two interfaces. Readers of IComponentRepository
			// and of ICrudRepository share its entries, so a level written through one is read
			// through the other.
			injectionBinder.Bind<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.army.UnitTypeData, EntityType>>().To(unitTypeDatas).ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitTypeData>>().To(unitTypeDatas).ToSingleton().CrossContext();
			// Read-only to its readers, filled by FakeData from Resources/data/entity/tumbstones.
			// Repositories that are only added to and walked have each entry as its own key.
			var tumbstones = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.entity.tumbstone.TumbstoneData, jalnemex.strategy.entity.tumbstone.TumbstoneData>(x => x);
			injectionBinder.Bind<jalnemex.core.repositories.IReadOnlyRepository<jalnemex.strategy.entity.tumbstone.TumbstoneData>>().To(tumbstones).ToSingleton().CrossContext();
			// Units, contracts and projectiles are each keyed by the object itself and bound only
			// as ICrudRepository of their type.
			var units = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.army.UnitRuntimeData, jalnemex.strategy.army.UnitRuntimeData>(x => x);
			injectionBinder.Bind<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.army.UnitRuntimeData>>().To(units).ToSingleton().CrossContext();
			var contracts = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.contracts.model.Contract, jalnemex.strategy.contracts.model.Contract>(x => x);
			injectionBinder.Bind<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.contracts.model.Contract>>().To(contracts).ToSingleton().CrossContext();
			var projectiles = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.entity.projectile.ProjectileMutableModel, jalnemex.strategy.entity.projectile.ProjectileMutableModel>(x => x);
			injectionBinder.Bind<jalnemex.core.repositories.ICrudRepository<jalnemex.strategy.entity.projectile.ProjectileMutableModel>>().To(projectiles).ToSingleton().CrossContext();
			// Found by the entity (building or unit) they belong to.
			var gameEntities = jalnemex.strategy.core.GameEntityEqualityComparer.Default;
			// Behaviors and views are keyed by their GameEntity and compared with
			// GameEntityEqualityComparer.Default. Two GameEntity values that this comparer deems
			// equal reach the same entry.
			var runtimeBehaviors = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.ai.RuntimeBehavior, jalnemex.strategy.core.GameEntity>(x => x.GameEntity, gameEntities);
			injectionBinder.Bind<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.ai.RuntimeBehavior, jalnemex.strategy.core.GameEntity>>().To(runtimeBehaviors).ToSingleton().CrossContext();
			// BaseWallMediator injects this same UnindexedComponentRepository and walks it each
			// frame with Count() and an int index, while lookups go by GameEntity.
			var gameEntityViews = new jalnemex.core.repositories.UnindexedComponentRepository<jalnemex.strategy.buildings.GameEntityView, jalnemex.strategy.core.GameEntity>(x => x.GameEntity, gameEntities);
			injectionBinder.Bind<jalnemex.core.repositories.IUnindexedComponentRepository<jalnemex.strategy.buildings.GameEntityView, jalnemex.strategy.core.GameEntity>>().To(gameEntityViews).ToSingleton().CrossContext();
			// Found by the id of the building or unit type they belong to.
			var collectors = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.entity.collector.CollectorMutableModel, int>(x => x.BuildingID, ints);
			injectionBinder.Bind<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.entity.collector.CollectorMutableModel, int>>().To(collectors).ToSingleton().CrossContext();
			var boosts = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.entity.boost.PlayerProductionBoost, int>(x => x.EntityID, ints);
			injectionBinder.Bind<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.entity.boost.PlayerProductionBoost, int>>().To(boosts).ToSingleton().CrossContext();
			var timeUpgrades = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.army.ArmyUnitTimeUpgradeMutableModel, int>(x => x.EntityId, ints);
			injectionBinder.Bind<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.army.ArmyUnitTimeUpgradeMutableModel, int>>().To(timeUpgrades).ToSingleton().CrossContext();
			// Research state is keyed by ResearchType, with no comparer.
			var researches = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.entity.laboratory.ResearchMutableModel, jalnemex.strategy.entity.laboratory.ResearchType>(x => x.Type);
			injectionBinder.Bind<jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.entity.laboratory.ResearchMutableModel, jalnemex.strategy.entity.laboratory.ResearchType>>().To(researches).ToSingleton().CrossContext();

			// The units' behaviour setups, under the ids UnitCreateBehavior asks for: 1 villagers,
			// 2 troops at home, 3 builders, 4 attacking troops, 9 attacking bombers.
			var behaviors = new jalnemex.core.repositories.ComponentRepository<jalnemex.strategy.ai.BehaviorBase, int>(x => x.ID, ints);
			behaviors.Add(new jalnemex.strategy.ai.VillagerBehavior { ID = 1 });
			behaviors.Add(new jalnemex.strategy.ai.ArmyCampBehavior { ID = 2 });
			behaviors.Add(new jalnemex.strategy.ai.BuilderBehavior { ID = 3 });
			behaviors.Add(new jalnemex.strategy.ai.UnitAttackBehavior { ID = 4 });
			behaviors.Add(new jalnemex.strategy.ai.SuicideBomberBehavior { ID = 9 });
			// Only the read-only interface is bound, so other parts read these behaviors by ID but
			// get no way to add to them through injection.
			injectionBinder.Bind<jalnemex.core.repositories.IReadOnlyRepository<jalnemex.strategy.ai.BehaviorBase>>().To(behaviors).ToSingleton().CrossContext();
		}

		/// <summary>
		/// Adds to gameConfigs the table of Resources/data/configs/&lt;TValue&gt;.csv, a row a value,
		/// found by the key that keySelector reads from it.
		/// </summary>
		private static void addConfig<TValue, TKey>(GameConfigs gameConfigs, Assets.Scripts.serialization.universal.ISerializer<TValue> serializer,
			System.Func<TValue, TKey> keySelector, System.Collections.Generic.IEqualityComparer<TKey> comparer = null)
			where TValue : class, jalnemex.core.IHaveID
		{
			// Wraps the row serializer in a CsvCollectionSerializer inside a
			// GroupFileLoadPipeline. The path is "data/configs/" plus typeof(TValue).Name, so
			// renaming a value type changes the file it reads; a value type named X reads
			// data/configs/X. TValue must be a class implementing IHaveID.
			gameConfigs.AddRepository(new GameConfigEntry<TValue, TKey>(keySelector, comparer)
			{
				Loader = new GroupFileLoadPipeline<TValue>
				{
					CollectionSerializer = new Assets.Scripts.serialization.universal.CsvCollectionSerializer<TValue> { Serializer = serializer },
					DataPath = UnityPath.Resources("data/configs/" + typeof(TValue).Name)
				}
			});
		}

		/// <summary>
		/// The models, services and signals of the game's parts that screens, commands and scene
		/// contexts inject and no scene context binds, shared by all contexts; a signal whose
		/// command no scene context binds runs that command here.
		/// </summary>
		private void bindSharedParts()
		{
			// global
			injectionBinder.Bind<global::AtlasHelper>().ToSingleton().CrossContext();
			// Every binding in this method has the same shape. ToSingleton makes one instance,
			// created when first asked for, and CrossContext shares it with all contexts, so a
			// scene context that injects any of these gets this context's object.
			injectionBinder.Bind<global::LaboratorySetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::PlayerProfileModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::PurchaseModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::Selection>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::TimeConversionSetModel>().ToSingleton().CrossContext();
			// army.controller
			injectionBinder.Bind<global::army.controller.UnitDetonatedSignal>().ToSingleton().CrossContext();
			// jalnemex
			injectionBinder.Bind<jalnemex.TimeViewExtension>().ToSingleton().CrossContext();
			// jalnemex.core.commerce
			injectionBinder.Bind<jalnemex.core.commerce.InAppPurchaseController>().ToSingleton().CrossContext();
			// jalnemex.core.native.android
			injectionBinder.Bind<jalnemex.core.native.android.GPAchievementService>().ToSingleton().CrossContext();
			// jalnemex.strategy
			injectionBinder.Bind<jalnemex.strategy.StatisticsModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.ai
			injectionBinder.Bind<jalnemex.strategy.ai.BehaviorController>().ToSingleton().CrossContext();
			// The ai Set... signals and StopBehaviorSignal get no command here. Only listeners
			// that other code adds to these shared instances react to them.
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityAnimationSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityAttackSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityPathSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityPositionSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityRotationSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityStopAllSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityTargetSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.SetEntityVisibleSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.ai.StopBehaviorSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.alerts
			injectionBinder.Bind<jalnemex.strategy.alerts.AlertSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.alerts.AlertSetModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.alerts.ConstructAlertMessageSignal>().ToSingleton().CrossContext();
			// A signal bound in both binders: the shared instance can be dispatched from any
			// context, and this context's command binder then runs a new
			// ConstructAlertMessageCommand. DisplayMessageSignal, bound next, has no command.
			commandBinder.Bind<jalnemex.strategy.alerts.ConstructAlertMessageSignal>().To<jalnemex.strategy.alerts.ConstructAlertMessageCommand>();
			injectionBinder.Bind<jalnemex.strategy.alerts.DisplayMessageSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.alliance
			injectionBinder.Bind<jalnemex.strategy.alliance.AllianceService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.alliance.AllianceTest>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.alliance.AllianceTopSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.alliance.AllianceUpdatedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.animation
			injectionBinder.Bind<jalnemex.strategy.animation.AnimationSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.application.contorller
			injectionBinder.Bind<jalnemex.strategy.application.contorller.ApplicationPrivacyPolicyAccpetedSignal>().ToSingleton().CrossContext();
			// Accepting the privacy policy runs ApplicationPrivacyPolicyAccpetedCommand from any
			// context, through the same signal-to-command mapping.
			commandBinder.Bind<jalnemex.strategy.application.contorller.ApplicationPrivacyPolicyAccpetedSignal>().To<jalnemex.strategy.application.contorller.ApplicationPrivacyPolicyAccpetedCommand>();
			// jalnemex.strategy.army
			injectionBinder.Bind<jalnemex.strategy.army.DeploySelectedArmyUnitSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.army.controller
			injectionBinder.Bind<jalnemex.strategy.army.controller.LoadHomebaseUnitsSignal>().ToSingleton().CrossContext();
			// The unit added, load, remove and unload signals have no command here.
			injectionBinder.Bind<jalnemex.strategy.army.controller.UnitAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.UnitLoadSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.UnitRemoveSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.UnitUnloadSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.battleLog
			injectionBinder.Bind<jalnemex.strategy.battleLog.BattleLogAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.battleLog.BattleLogAddSignal>().ToSingleton().CrossContext();
			// Adding, clearing and loading the battle log each map to their own command.
			// BattleLogAddedSignal and the log set model are plain shared singletons.
			commandBinder.Bind<jalnemex.strategy.battleLog.BattleLogAddSignal>().To<jalnemex.strategy.battleLog.BattleLogAddCommand>();
			injectionBinder.Bind<jalnemex.strategy.battleLog.BattleLogClearSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.battleLog.BattleLogClearSignal>().To<jalnemex.strategy.battleLog.BattleLogClearCommand>();
			injectionBinder.Bind<jalnemex.strategy.battleLog.BattleLogLoadSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.battleLog.BattleLogLoadSignal>().To<jalnemex.strategy.battleLog.BattleLogLoadCommand>();
			injectionBinder.Bind<jalnemex.strategy.battleLog.BattleLogSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.battleLog.controller
			injectionBinder.Bind<jalnemex.strategy.battleLog.controller.CreateDefenceLogSignal>().ToSingleton().CrossContext();
			// Creating a defence log, limiting the logs and saving the log set each run a command
			// from the controller namespace.
			commandBinder.Bind<jalnemex.strategy.battleLog.controller.CreateDefenceLogSignal>().To<jalnemex.strategy.battleLog.controller.CreateDefenceLogCommand>();
			injectionBinder.Bind<jalnemex.strategy.battleLog.controller.LimitBattleLogsSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.battleLog.controller.LimitBattleLogsSignal>().To<jalnemex.strategy.battleLog.controller.LimitBattleLogsCommand>();
			injectionBinder.Bind<jalnemex.strategy.battleLog.controller.SaveBattleLogSetModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.battleLog.controller.SaveBattleLogSetModelSignal>().To<jalnemex.strategy.battleLog.controller.SaveBattleLogSetModelCommand>();
			// jalnemex.strategy.chat
			injectionBinder.Bind<jalnemex.strategy.chat.ChatModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.chat.ChatService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.chat.ChatTest>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.chat.ChatUpdatedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.contracts.controllers
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractCanceledSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractCancelingSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractCollectedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractCollectingSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractCollectSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractCreatedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractFinishedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractLaunchedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractLaunchSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractRemovedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractSpeedupSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractStateChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.contracts.controllers.ContractUpdatedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.currency
			injectionBinder.Bind<jalnemex.strategy.currency.CostService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.currency.CurrencyMutableSetModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.currency.CurrencySetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.currency.CurrencyStoreOnMarketItemsRefreshedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.currency.CurrencyStoreSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.currency.NativePurchaseController>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.currency.SaveCurrencySetModelSignal>().ToSingleton().CrossContext();
			// Saving the currency set runs SaveCurrencySetModelCommand. CostService, the currency
			// models and NativePurchaseController above are plain shared singletons.
			commandBinder.Bind<jalnemex.strategy.currency.SaveCurrencySetModelSignal>().To<jalnemex.strategy.currency.SaveCurrencySetModelCommand>();
			// jalnemex.strategy.currency.controller
			injectionBinder.Bind<jalnemex.strategy.currency.controller.CurrencyAmountChangedSignal>().ToSingleton().CrossContext();
			// The amount signals sit in currency.controller. The changed signal runs a command
			// from jalnemex.strategy.currency, while the increase and reduce signals run commands
			// from the controller namespace.
			commandBinder.Bind<jalnemex.strategy.currency.controller.CurrencyAmountChangedSignal>().To<jalnemex.strategy.currency.CurrencyAmountChangedCommand>();
			injectionBinder.Bind<jalnemex.strategy.currency.controller.CurrencyIncreaseAmountSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.currency.controller.CurrencyIncreaseAmountSignal>().To<jalnemex.strategy.currency.controller.CurrencyIncreaseAmountCommand>();
			injectionBinder.Bind<jalnemex.strategy.currency.controller.CurrencyReduceAmountSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.currency.controller.CurrencyReduceAmountSignal>().To<jalnemex.strategy.currency.controller.CurrencyReduceAmountCommand>();
			// jalnemex.strategy.enemyRaid
			injectionBinder.Bind<jalnemex.strategy.enemyRaid.EnemyRaidModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.enemyRaid.EnemyRaidOccuredSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.enemyRaid.LoadEnemyRaidSignal>().ToSingleton().CrossContext();
			// Loading and saving the enemy raid each run their command; EnemyRaidOccuredSignal has
			// none here.
			commandBinder.Bind<jalnemex.strategy.enemyRaid.LoadEnemyRaidSignal>().To<jalnemex.strategy.enemyRaid.LoadEnemyRaidCommand>();
			injectionBinder.Bind<jalnemex.strategy.enemyRaid.SaveEnemyRaidSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.enemyRaid.SaveEnemyRaidSignal>().To<jalnemex.strategy.enemyRaid.SaveEnemyRaidCommand>();
			// jalnemex.strategy.entity
			injectionBinder.Bind<jalnemex.strategy.entity.EntityObject>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityUpgradedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewEnteredStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewExitedStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.ExecuteEntityViewStateTransitionSignal>().ToSingleton().CrossContext();
			// A view state transition runs ExecuteEntityViewStateTransitionCommand. The collector,
			// laboratory, obstacle and shield transition signals below follow the same pattern
			// with their own commands.
			commandBinder.Bind<jalnemex.strategy.entity.ExecuteEntityViewStateTransitionSignal>().To<jalnemex.strategy.entity.ExecuteEntityViewStateTransitionCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.GameEntityViewUpdated>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.MoveSelectedEntitySignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.RepositionSelectedEntityViewSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.RepositionSelectedEntityViewsSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.SaveEntityTypeModelSignal>().ToSingleton().CrossContext();
			// BaseWallMediator listens to this shared instance. Each dispatch makes the wall sides
			// be recalculated on the next LateUpdate.
			injectionBinder.Bind<jalnemex.strategy.entity.StartBuildingViewsSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.armyCamp
			injectionBinder.Bind<jalnemex.strategy.entity.armyCamp.ArmyCampSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.boost
			injectionBinder.Bind<jalnemex.strategy.entity.boost.BoostService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.EntityBoostMutableSetModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.EntityBoostSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.EntityBoostUnlockSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.EntityBoostUnlockSetModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.UpdateBoostedEntitiesSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.builder
			injectionBinder.Bind<jalnemex.strategy.entity.builder.BuilderFreedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.builder.BuilderSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.collector
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorEnteredStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorExitedStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorMutableSetModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.DiscardCollectorProductSignal>().ToSingleton().CrossContext();
			// Discarding a collector's product, its state transitions and saving the collector set
			// each run a command; the entered and exited state signals have none.
			commandBinder.Bind<jalnemex.strategy.entity.collector.DiscardCollectorProductSignal>().To<jalnemex.strategy.entity.collector.DiscardCollectorProductCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.ExecuteCollectorStateTransitionSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.collector.ExecuteCollectorStateTransitionSignal>().To<jalnemex.strategy.entity.collector.ExecuteCollectorStateTransitionCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.SaveCollectorSetModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.collector.SaveCollectorSetModelSignal>().To<jalnemex.strategy.entity.collector.SaveCollectorSetModelCommand>();
			// jalnemex.strategy.entity.controller
			injectionBinder.Bind<jalnemex.strategy.entity.controller.EntityPurchaseConfirmedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.count
			injectionBinder.Bind<jalnemex.strategy.entity.count.EntityCountSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.faction
			injectionBinder.Bind<jalnemex.strategy.entity.faction.EntityFactionSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.faction.EntityFactionSetModelDeserializer>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.fence
			injectionBinder.Bind<jalnemex.strategy.entity.fence.EntityFenceSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.laboratory
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ExecuteLaboratoryStateTransitionSignal>().ToSingleton().CrossContext();
			// Laboratory transitions, saving the laboratory set and selecting a research run
			// commands. The research service and the research set models are plain shared
			// singletons.
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.ExecuteLaboratoryStateTransitionSignal>().To<jalnemex.strategy.entity.laboratory.ExecuteLaboratoryStateTransitionCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.LaboratoryEnteredStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.LaboratoryExitedStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.LaboratoryMutableSetModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchUnlockSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.SaveLaboratorySetModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.SaveLaboratorySetModelSignal>().To<jalnemex.strategy.entity.laboratory.SaveLaboratorySetModelCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.SelectResearchSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.SelectResearchSignal>().To<jalnemex.strategy.entity.laboratory.SelectResearchCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.UpdateResearch>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.obstacle
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.AllRemovingObstaclesRemovedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ExecuteObstacleStateTransitionSignal>().ToSingleton().CrossContext();
			// Obstacle transitions run their command; AllRemovingObstaclesRemovedSignal and the
			// obstacle state signals have none here.
			commandBinder.Bind<jalnemex.strategy.entity.obstacle.ExecuteObstacleStateTransitionSignal>().To<jalnemex.strategy.entity.obstacle.ExecuteObstacleStateTransitionCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleAwardSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleEnteredStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleExitedStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleMutableSetModelSerializer>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.projectile
			injectionBinder.Bind<jalnemex.strategy.entity.projectile.ProjectileService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.projectile.SpawnedProjectileSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.projectile.SpawnProjectileSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.rubble
			injectionBinder.Bind<jalnemex.strategy.entity.rubble.EntityRubbleService>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.stealth
			injectionBinder.Bind<jalnemex.strategy.entity.stealth.ShowHiddenRevealableBuildingsSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.storage
			injectionBinder.Bind<jalnemex.strategy.entity.storage.DivideCurrencyBetweenStoragesSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageCapacityChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.trainingCenter
			injectionBinder.Bind<jalnemex.strategy.entity.trainingCenter.TrainingCenterModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.upgrade
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.EntityMaxUpgradeSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.EntityMaxUpgradeSetModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.EntityUpgradeSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.entity.wall
			injectionBinder.Bind<jalnemex.strategy.entity.wall.WallRowDeselectedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.wall.WallSetModelGeneratedSignal>().ToSingleton().CrossContext();
			// The wall signals have no command in this context.
			injectionBinder.Bind<jalnemex.strategy.entity.wall.WallViewsUpdatedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.experience
			injectionBinder.Bind<jalnemex.strategy.experience.AddExperienceSignal>().ToSingleton().CrossContext();
			// Adding experience and saving the experience model run commands. The experience
			// changed, level changed and time-to-experience signals have none.
			commandBinder.Bind<jalnemex.strategy.experience.AddExperienceSignal>().To<jalnemex.strategy.experience.AddExperienceCommand>();
			injectionBinder.Bind<jalnemex.strategy.experience.CalculateTimeToExperienceSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.experience.ExperienceImmutableModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.experience.ExperienceSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.experience.ExperienceSetModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.experience.PlayerExperienceChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.experience.PlayerLevelChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.experience.SaveExperienceModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.experience.SaveExperienceModelSignal>().To<jalnemex.strategy.experience.SaveExperienceModelCommand>();
			// jalnemex.strategy.http
			injectionBinder.Bind<jalnemex.strategy.http.CancelHttpGetBattleSiteSignal>().ToSingleton().CrossContext();
			// Cancelling the battle-site request runs its command. The Http...Signal types below
			// each map to the command named like them.
			commandBinder.Bind<jalnemex.strategy.http.CancelHttpGetBattleSiteSignal>().To<jalnemex.strategy.http.CancelHttpGetBattleSiteCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpAllianceTopSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpAllianceTopSignal>().To<jalnemex.strategy.http.HttpAllianceTopCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpBattleResultSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpBattleResultSignal>().To<jalnemex.strategy.http.HttpBattleResultCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpBattleSiteModel>().ToSingleton().CrossContext();
			// HttpContext, HttpModel, HttpService and the request types without "Signal" in their
			// name are shared singletons. The request types are mapped to commands further down.
			injectionBinder.Bind<jalnemex.strategy.http.HttpContext>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpCreateAllianceSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpCreateAllianceSignal>().To<jalnemex.strategy.http.HttpCreateAllianceCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpFakeData>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpForgotPassword>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetAllianceSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGetAllianceSignal>().To<jalnemex.strategy.http.HttpGetAllianceCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetBattlebaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGetBattlebaseSignal>().To<jalnemex.strategy.http.HttpGetBattlebaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetChatSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGetChatSignal>().To<jalnemex.strategy.http.HttpGetChatCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetContracts>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetDefencesSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGetDefencesSignal>().To<jalnemex.strategy.http.HttpGetDefencesCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetPlayer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetPlayerProfileSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGetPlayerProfileSignal>().To<jalnemex.strategy.http.HttpGetPlayerProfileCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGetTopSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGetTopSignal>().To<jalnemex.strategy.http.HttpGetTopCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpGlobalChatMessageSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpGlobalChatMessageSignal>().To<jalnemex.strategy.http.HttpGlobalChatMessageCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpHandshakeUpdate>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpHandshakingDone>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpJoinAllianceSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpJoinAllianceSignal>().To<jalnemex.strategy.http.HttpJoinAllianceCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpLeaveAllianceSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpLeaveAllianceSignal>().To<jalnemex.strategy.http.HttpLeaveAllianceCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpLinkEmailSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpLinkEmailSignal>().To<jalnemex.strategy.http.HttpLinkEmailCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpLocalChatMessageSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpLocalChatMessageSignal>().To<jalnemex.strategy.http.HttpLocalChatMessageCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpLoginEmail>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpLoginSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpLoginSignal>().To<jalnemex.strategy.http.HttpLoginCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpLogout>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpMailAllianceSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpMailAllianceSignal>().To<jalnemex.strategy.http.HttpMailAllianceCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpPing>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpRegister>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpResetProfile>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpSpecialOffersSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpSpecialOffersSignal>().To<jalnemex.strategy.http.HttpSpecialOffersCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpTelemetrySignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpTelemetrySignal>().To<jalnemex.strategy.http.HttpTelemetryCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateAccount>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateArmy>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateCollectors>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateContracts>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateDefaultLayout>().ToSingleton().CrossContext();
			// HttpUpdateHomesiteSignal is bound here without a command; its command is mapped in
			// the block that follows.
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateHomesiteSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdatePlayer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdatePlayerProfileSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdatePlayerProfileSignal>().To<jalnemex.strategy.http.HttpUpdatePlayerProfileCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateResearch>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.http.HttpUpdateSinglePlayer>().ToSingleton().CrossContext();
			// RequestGetDefensesSignal runs RequestGetDefensesCommand, separately from
			// HttpGetDefencesSignal and its own command; the two names spell defence differently.
			injectionBinder.Bind<jalnemex.strategy.http.RequestGetDefensesSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.http.RequestGetDefensesSignal>().To<jalnemex.strategy.http.RequestGetDefensesCommand>();
			injectionBinder.Bind<jalnemex.strategy.http.SaveHttpModelSignal>().ToSingleton().CrossContext();
			// Saving the HTTP model runs SaveHttpModelCommand.
			commandBinder.Bind<jalnemex.strategy.http.SaveHttpModelSignal>().To<jalnemex.strategy.http.SaveHttpModelCommand>();
			// The requests that HttpService.Translate dispatches, each to its command.
			commandBinder.Bind<jalnemex.strategy.http.HttpGetPlayer>().To<jalnemex.strategy.http.HttpGetPlayerCommand>();
			// Each request type is already a cross-context singleton from above. These lines only
			// add its command, so dispatching the shared instance in any context runs a new
			// command here.
			commandBinder.Bind<jalnemex.strategy.http.HttpPing>().To<jalnemex.strategy.http.HttpPingCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdatePlayer>().To<jalnemex.strategy.http.HttpUpdatePlayerCommand>();
			// HttpUpdateHomesiteSignal maps to HttpUpdateHomeSiteCommand, whose name is spelled
			// with a capital S.
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateHomesiteSignal>().To<jalnemex.strategy.http.HttpUpdateHomeSiteCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateDefaultLayout>().To<jalnemex.strategy.http.HttpUpdateDefaultLayoutCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateArmy>().To<jalnemex.strategy.http.HttpUpdateArmyCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateResearch>().To<jalnemex.strategy.http.HttpUpdateResearchCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateContracts>().To<jalnemex.strategy.http.HttpUpdateContractsCommand>();
			// Getting contracts and updating them use two separate request types, each with its
			// own command.
			commandBinder.Bind<jalnemex.strategy.http.HttpGetContracts>().To<jalnemex.strategy.http.HttpGetContractsCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateCollectors>().To<jalnemex.strategy.http.HttpUpdateCollectorsCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateSinglePlayer>().To<jalnemex.strategy.http.HttpUpdateSinglePlayerCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpRegister>().To<jalnemex.strategy.http.HttpRegisterCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpLoginEmail>().To<jalnemex.strategy.http.HttpLoginEmailCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpUpdateAccount>().To<jalnemex.strategy.http.HttpUpdateAccountCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpForgotPassword>().To<jalnemex.strategy.http.HttpForgotPasswordCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpLogout>().To<jalnemex.strategy.http.HttpLogoutCommand>();
			commandBinder.Bind<jalnemex.strategy.http.HttpResetProfile>().To<jalnemex.strategy.http.HttpResetProfileCommand>();
			// jalnemex.strategy.http.controller
			injectionBinder.Bind<jalnemex.strategy.http.controller.HttpUpdateVipSignal>().ToSingleton().CrossContext();
			// HttpUpdateVipSignal lives in http.controller but runs a command from
			// jalnemex.strategy.http.
			commandBinder.Bind<jalnemex.strategy.http.controller.HttpUpdateVipSignal>().To<jalnemex.strategy.http.HttpUpdateVipCommand>();
			// jalnemex.strategy.league
			injectionBinder.Bind<jalnemex.strategy.league.AddTrophiesSignal>().ToSingleton().CrossContext();
			// Adding trophies and loading the leaderboard run commands. LeagueModel,
			// LeagueService, PlayerLeagueModel and the other league signals are plain shared
			// singletons.
			commandBinder.Bind<jalnemex.strategy.league.AddTrophiesSignal>().To<jalnemex.strategy.league.AddTrophiesCommand>();
			injectionBinder.Bind<jalnemex.strategy.league.LeaderboardLoadedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.league.LeaderboardLoadSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.league.LeaderboardLoadSignal>().To<jalnemex.strategy.league.LeaderboardLoadCommand>();
			injectionBinder.Bind<jalnemex.strategy.league.LeagueModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.league.LeagueService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.league.NextLeagueChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.league.PlayerLeagueModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.league.PromoteLeagueSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.league.TrophiesChangedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.localization
			injectionBinder.Bind<jalnemex.strategy.localization.LocalizationModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.missions
			injectionBinder.Bind<jalnemex.strategy.missions.ExplorationTaskFinishedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.HighlightMissionsTabSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.HintService>().ToSingleton().CrossContext();
			// The missions part is all shared: tutorial, tasks, quests, hints and explorations.
			// Only the daily reset purchase and the tutorial's finish run commands;
			// RequestDailyResetSignal has none.
			injectionBinder.Bind<jalnemex.strategy.missions.MissionContext>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.Missions>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.NewDailyGeneratedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.Quests>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.QuestsSelectedUpdated>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.RequestDailyResetPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.missions.RequestDailyResetPurchaseSignal>().To<jalnemex.strategy.missions.RequestDailyResetPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.missions.RequestDailyResetSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.StartExplorationSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.SubtaskService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.TaskCollectedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.TaskCompletedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.TaskService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.TaskUpdatedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.Tutorial>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.TutorialActiveSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.TutorialFinishedSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.missions.TutorialFinishedSignal>().To<jalnemex.strategy.missions.TutorialFinishedCommand>();
			injectionBinder.Bind<jalnemex.strategy.missions.TutorialStateChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.missions.UpdateSpecialQuestPanelSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.multiplayer
			injectionBinder.Bind<jalnemex.strategy.multiplayer.MatchMakingModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.multiplayer.MultiplayerModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.opponents
			injectionBinder.Bind<jalnemex.strategy.opponents.OpponentLoadedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.pathfinding
			injectionBinder.Bind<jalnemex.strategy.pathfinding.NodeDataProcessor>().ToSingleton().CrossContext();
			// The pathfinding node processor and seeker model are shared, and
			// InitializePathSeekerModelSignal has no command here.
			injectionBinder.Bind<jalnemex.strategy.pathfinding.PathSeekerModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.pathfinding.controller
			injectionBinder.Bind<jalnemex.strategy.pathfinding.controller.InitializePathSeekerModelSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.player
			injectionBinder.Bind<jalnemex.strategy.player.PlayerModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.player.PlayerService>().ToSingleton().CrossContext();
			// jalnemex.strategy.playerProfile
			injectionBinder.Bind<jalnemex.strategy.playerProfile.LoginStatusSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.playerProfile.LogoutPlayerSignal>().ToSingleton().CrossContext();
			// LogoutPlayerSignal sits in playerProfile and runs controller.LogoutPlayerCommand.
			// The login, register and update status signals have no command.
			commandBinder.Bind<jalnemex.strategy.playerProfile.LogoutPlayerSignal>().To<jalnemex.strategy.playerProfile.controller.LogoutPlayerCommand>();
			injectionBinder.Bind<jalnemex.strategy.playerProfile.RegisterStatusSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.playerProfile.UpdateStatusSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.playerProfile.controller
			injectionBinder.Bind<jalnemex.strategy.playerProfile.controller.ChangePlayerNameSignal>().ToSingleton().CrossContext();
			// Changing the player name and saving the profile run commands;
			// PlayerNameChangedSignal has none.
			commandBinder.Bind<jalnemex.strategy.playerProfile.controller.ChangePlayerNameSignal>().To<jalnemex.strategy.playerProfile.controller.ChangePlayerNameCommand>();
			injectionBinder.Bind<jalnemex.strategy.playerProfile.controller.PlayerNameChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.playerProfile.controller.SavePlayerProfileModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.playerProfile.controller.SavePlayerProfileModelSignal>().To<jalnemex.strategy.playerProfile.controller.SavePlayerProfileModelCommand>();
			// jalnemex.strategy.playerStash
			injectionBinder.Bind<jalnemex.strategy.playerStash.ShowStashPopupSignal>().ToSingleton().CrossContext();
			// The stash controller and service are shared, and none of the stash signals has a
			// command here.
			injectionBinder.Bind<jalnemex.strategy.playerStash.StashController>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.playerStash.StashService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.playerStash.SwitchItemShopTabSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.playerStash.UpdateStashInventorySignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.playerStash.controller
			injectionBinder.Bind<jalnemex.strategy.playerStash.controller.AnimateStashCurrencySignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.power
			injectionBinder.Bind<jalnemex.strategy.power.PowerService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.power.ShowPowerPopupSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.purchases.controller
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ArmyUnitPuchaseConfirmedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginArmyUnitSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			// Each Begin...SpecialCurrencyPurchaseSignal runs the Begin... command of the same
			// name, one pair per kind of purchase that special currency can pay for.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginArmyUnitSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginArmyUnitSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityBoostSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityBoostSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginEntityBoostSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityConstructionSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityConstructionSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginEntityConstructionSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityFinishNowSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityFinishNowSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginEntityFinishNowSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityInstantUpgradeSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityInstantUpgradeSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginEntityInstantUpgradeSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityUpgradeSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityUpgradeSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginEntityUpgradeSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityUpgradesSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginEntityUpgradesSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginEntityUpgradesSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginFinishArmyTroopsSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginFinishArmyTroopsSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginInstantResearchUpgradeSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginInstantResearchUpgradeSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginInstantResearchUpgradeSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginMatchSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginMatchSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginMatchSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginObstacleRemovalSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginObstacleRemovalSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginObstacleRemovalSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginResearchFinishNowSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginResearchFinishNowSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginResearchFinishNowSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginResearchSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginResearchSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginResearchSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginShieldSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginShieldSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginShieldSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.BeginSpeedUpTokenSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.BeginSpeedUpTokenSpecialCurrencyPurchaseSignal>().To<jalnemex.strategy.purchases.controller.BeginSpeedUpTokenSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.CancelPurchaseSignal>().ToSingleton().CrossContext();
			// Cancel, confirm, fail, not-enough-funds and refund each run their own command.
			// PurchaseConfirmedSignal, PurchaseFailedSignal and the special-currency confirmed and
			// cancelled signals have no command here.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.CancelPurchaseSignal>().To<jalnemex.strategy.purchases.controller.CancelPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ConfirmPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.ConfirmPurchaseSignal>().To<jalnemex.strategy.purchases.controller.ConfirmPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.FailPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.FailPurchaseSignal>().To<jalnemex.strategy.purchases.controller.FailPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.NotEnoughFundsSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.NotEnoughFundsSignal>().To<jalnemex.strategy.purchases.controller.NotEnoughFundsCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.PurchaseConfirmedSignal>().ToSingleton().CrossContext();
			// PurchaseController is a shared singleton, like the PurchaseModel whose Initialize
			// PostLaunch calls.
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.PurchaseController>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.PurchaseFailedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.RefundPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.RefundPurchaseSignal>().To<jalnemex.strategy.purchases.controller.RefundPurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.SpecialCurrencyPurchaseCancelledSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.SpecialCurrencyPurchaseConfirmedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.repositionCarpets
			injectionBinder.Bind<jalnemex.strategy.repositionCarpets.CarpetSetModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene
			injectionBinder.Bind<jalnemex.strategy.scene.EntitySetViewInitializedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.battlesite
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.BattleCacheModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.BattleCacheModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.BattleCacheModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.BattleCacheService>().ToSingleton().CrossContext();
			// BattleModel is the type that UpdateBaseDamageCommand injects, reading
			// DamageBuildings from it and writing DestroyedBuildingPercentage to it. The battle
			// cache models and their serializers around it are shared singletons.
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.BattleModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.BattleSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.CachedBattleModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.CachedBattleModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.CloseScreenLoadingWithDelaySignal>().ToSingleton().CrossContext();
			// CloseScreenLoadingWithDelaySignal runs its command. EndBattleSignal,
			// EntitySetModelLoadedSignal and the battle state transition signal have none here.
			commandBinder.Bind<jalnemex.strategy.scene.battlesite.CloseScreenLoadingWithDelaySignal>().To<jalnemex.strategy.scene.battlesite.CloseScreenLoadingWithDelayCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.EndBattleSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.EntitySetModelLoadedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.ExecuteBattleSiteStateTransitionSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.LoadBattleSiteSignal>().ToSingleton().CrossContext();
			// InSequence runs UnloadHomeSiteCommand to its end before LoadBattleSiteCommand
			// starts, so the home site is unloaded first each time a battle site loads.
			commandBinder.Bind<jalnemex.strategy.scene.battlesite.LoadBattleSiteSignal>().InSequence()
				.To<jalnemex.strategy.scene.homesite.UnloadHomeSiteCommand>()
				.To<jalnemex.strategy.scene.battlesite.LoadBattleSiteCommand>();
			// StartBattleSignal has no command in this context.
			injectionBinder.Bind<jalnemex.strategy.scene.battlesite.StartBattleSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.camera
			injectionBinder.Bind<jalnemex.strategy.scene.camera.CameraModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.CameraPinchedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.PinchCameraSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.RepositionCameraSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.SaveCameraModelSignal>().ToSingleton().CrossContext();
			// Saving the camera model and SetCameraLock run commands; the pinch, reposition,
			// zoom-out and pinched signals have none.
			commandBinder.Bind<jalnemex.strategy.scene.camera.SaveCameraModelSignal>().To<jalnemex.strategy.scene.camera.SaveCameraModelCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.SetCameraLock>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.camera.SetCameraLock>().To<jalnemex.strategy.scene.camera.SetCameraLockCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.ZoomOutCameraSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.editDefaultLayout
			injectionBinder.Bind<jalnemex.strategy.scene.editDefaultLayout.LoadEditDefaultLayoutSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.editDefaultLayout.SaveLayoutSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.editSiteLayout
			injectionBinder.Bind<jalnemex.strategy.scene.editSiteLayout.DowngradeEntitySignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.homesite
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.AwardBattleLootSignal>().ToSingleton().CrossContext();
			// The home site's pointer, hint and entity set view signals have no command here.
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.BeginMapEntityTouchSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.DownHomeSitePointerSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.DragHomeSitePointerSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.EntityAddHintSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.EntityRemoveHintSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.EntitySetViewEntityAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.EntitySetViewEntityUpgradedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.LoadHomeSiteSignal>().ToSingleton().CrossContext();
			// The way back home from a battle or a layout editor, as the test scene's debug panel binds it.
			commandBinder.Bind<jalnemex.strategy.scene.homesite.LoadHomeSiteSignal>().InSequence()
				.To<jalnemex.strategy.scene.battlesite.UnloadBattleSiteCommand>()
				.To<jalnemex.strategy.scene.singlePlayerBattleSite.UnloadSinglePlayerBattleSiteCommand>()
				.To<jalnemex.strategy.scene.editDefaultLayout.UnloadEditDefaultLayoutCommand>()
				.To<jalnemex.strategy.scene.editSiteLayout.UnloadEditSiteLayoutCommand>()
				.To<LoadHomeSiteCommand>();
			// UpHomeSitePointerSignal, like the other pointer signals, has no command here.
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.UpHomeSitePointerSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.loading
			injectionBinder.Bind<jalnemex.strategy.scene.loading.ReloadGameSignal>().ToSingleton().CrossContext();
			// Reloading, resetting idling, showing the lost connection and unloading the game each
			// run their command.
			commandBinder.Bind<jalnemex.strategy.scene.loading.ReloadGameSignal>().To<jalnemex.strategy.scene.loading.ReloadGameCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.loading.ResetIdlingSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.loading.ResetIdlingSignal>().To<jalnemex.strategy.scene.loading.ResetIdlingCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.loading.ShowConnectionLostSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.loading.ShowConnectionLostSignal>().To<jalnemex.strategy.scene.loading.ShowConnectionLostCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.loading.UnloadGameSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.loading.UnloadGameSignal>().To<jalnemex.strategy.scene.loading.UnloadGameCommand>();
			// jalnemex.strategy.scene.map
			injectionBinder.Bind<jalnemex.strategy.scene.map.BeginMapTileTouchSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.map.EndMapTileTouchSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.singlePlayerBattleSite
			injectionBinder.Bind<jalnemex.strategy.scene.singlePlayerBattleSite.LoadSinglePlayerBattleSiteSignal>().ToSingleton().CrossContext();
			// The single-player battle site loads the same way as the battle site:
			// UnloadHomeSiteCommand first, then its own load command.
			commandBinder.Bind<jalnemex.strategy.scene.singlePlayerBattleSite.LoadSinglePlayerBattleSiteSignal>().InSequence()
				.To<jalnemex.strategy.scene.homesite.UnloadHomeSiteCommand>()
				.To<jalnemex.strategy.scene.singlePlayerBattleSite.LoadSinglePlayerBattleSiteCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleService>().ToSingleton().CrossContext();
			// SinglePlayerBattleService, its set model and SinglePlayerLevelUnlocked are shared
			// singletons without commands.
			injectionBinder.Bind<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerLevelUnlocked>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.site
			injectionBinder.Bind<jalnemex.strategy.scene.site.FramePassedSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.test
			injectionBinder.Bind<jalnemex.strategy.scene.test.CreateSinglePlayerBattleEntrySignal>().ToSingleton().CrossContext();
			// The test namespace binds its own DowngradeEntitySignal and LoadHomeSiteSignal, types
			// distinct from the editSiteLayout and homesite ones. Only homesite.LoadHomeSiteSignal
			// gets the unload-and-load sequence.
			injectionBinder.Bind<jalnemex.strategy.scene.test.DowngradeEntitySignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.test.LoadHomeSiteSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.test.RemoveEntityUsingTestPanelSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.touch
			injectionBinder.Bind<jalnemex.strategy.scene.touch.BeginBaseTouchSignal>().ToSingleton().CrossContext();
			// The touch signals have no command in this context.
			injectionBinder.Bind<jalnemex.strategy.scene.touch.EndBaseTouchSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.touch.MoveBaseTouchSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.scene.userInterface
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.CharacterDialogClickSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.CharacterDialogModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.CharacterDialogUpdateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.CloseAllPopupsSignal>().ToSingleton().CrossContext();
			// Closing all pop-ups, the back button, and loading, switching and unloading screens
			// and pop-ups each run a command. The other interface signals and set models are plain
			// shared singletons.
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.CloseAllPopupsSignal>().To<jalnemex.strategy.scene.userInterface.CloseAllPopupsCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.EndBattleSearchSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.EntityInfoViewSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.EntityMenuSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.ExecuteBackButtonSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.ExecuteBackButtonSignal>().To<jalnemex.strategy.scene.userInterface.ExecuteBackButtonCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.LoadScreenSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.LoadScreenSignal>().To<jalnemex.strategy.scene.userInterface.LoadScreenCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.PerformEntityMenuActionSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.PlayerAttackSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.PopupSwitchedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.ScreenLoadedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.ShieldInfoSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.ShopMenuModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.ShopShieldViewSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.SiteLoadingFinishedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.SiteLoadingStartedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.SwitchPopupSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.SwitchPopupSignal>().To<jalnemex.strategy.scene.userInterface.SwitchPopupCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.SwitchScreenSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.SwitchScreenSignal>().To<jalnemex.strategy.scene.userInterface.SwitchScreenCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.UnloadPopupSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.UnloadPopupSignal>().To<jalnemex.strategy.scene.userInterface.UnloadPopupCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.UnloadScreenSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.UnloadScreenSignal>().To<jalnemex.strategy.scene.userInterface.UnloadScreenCommand>();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.UserInterfaceModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.services
			injectionBinder.Bind<jalnemex.strategy.services.BuilderService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.services.ContractCheatHost>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.services.ContractService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.services.FakeData>().ToSingleton().CrossContext();
			// ArmyCampDialogSetMediator injects both SortingOrderService and UnitService. It hands
			// SortingOrderService to its view and reads maximum and taken housing space from
			// UnitService.
			injectionBinder.Bind<jalnemex.strategy.services.SortingOrderService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.services.UnitService>().ToSingleton().CrossContext();
			// jalnemex.strategy.settings
			injectionBinder.Bind<jalnemex.strategy.settings.ChangedQualitySettingSignal>().ToSingleton().CrossContext();
			// ChangedQualitySettingSignal runs ChangeQualitySettingCommand, whose name lacks the
			// "d". Music, sound effect and settings saving each run their own command too.
			commandBinder.Bind<jalnemex.strategy.settings.ChangedQualitySettingSignal>().To<jalnemex.strategy.settings.ChangeQualitySettingCommand>();
			injectionBinder.Bind<jalnemex.strategy.settings.ChangeMusicSettingSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.settings.ChangeMusicSettingSignal>().To<jalnemex.strategy.settings.ChangeMusicSettingCommand>();
			injectionBinder.Bind<jalnemex.strategy.settings.ChangeSoundEffectSettingSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.settings.ChangeSoundEffectSettingSignal>().To<jalnemex.strategy.settings.ChangeSoundEffectSettingCommand>();
			injectionBinder.Bind<jalnemex.strategy.settings.SaveSettingsModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.settings.SaveSettingsModelSignal>().To<jalnemex.strategy.settings.SaveSettingsModelCommand>();
			// jalnemex.strategy.shield
			injectionBinder.Bind<jalnemex.strategy.shield.ConfirmSelectedShieldTypePurchaseSignal>().ToSingleton().CrossContext();
			// Confirming a shield purchase, shield transitions, removing the active shield, saving
			// the shield set, selecting a shield type and updating purchase models each run a
			// command.
			commandBinder.Bind<jalnemex.strategy.shield.ConfirmSelectedShieldTypePurchaseSignal>().To<jalnemex.strategy.shield.ConfirmSelectedShieldTypePurchaseCommand>();
			injectionBinder.Bind<jalnemex.strategy.shield.ExecuteShieldStateTransitionSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.shield.ExecuteShieldStateTransitionSignal>().To<jalnemex.strategy.shield.ExecuteShieldStateTransitionCommand>();
			injectionBinder.Bind<jalnemex.strategy.shield.RemoveActiveShieldSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.shield.RemoveActiveShieldSignal>().To<jalnemex.strategy.shield.RemoveActiveShieldCommand>();
			injectionBinder.Bind<jalnemex.strategy.shield.SaveShieldSetModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.shield.SaveShieldSetModelSignal>().To<jalnemex.strategy.shield.SaveShieldSetModelCommand>();
			injectionBinder.Bind<jalnemex.strategy.shield.SelectShieldTypeSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.shield.SelectShieldTypeSignal>().To<jalnemex.strategy.shield.SelectShieldTypeCommand>();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldController>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldEnteredStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldExitedStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldPurchaseAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldPurchaseModelRemovedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldPurchaseMutableSetModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldRemovedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldSecondPassedSignal>().ToSingleton().CrossContext();
			// A passing shield second runs UpdateShieldCommand. ShieldEnteredStateSignal, bound
			// above with no command, gains ActivateAfterShieldGuardCommand here.
			commandBinder.Bind<jalnemex.strategy.shield.ShieldSecondPassedSignal>().To<jalnemex.strategy.shield.UpdateShieldCommand>();
			commandBinder.Bind<jalnemex.strategy.shield.ShieldEnteredStateSignal>().To<jalnemex.strategy.shield.ActivateAfterShieldGuardCommand>();
			// The shield purchase model's serializer is bound by its generic ISerializer
			// interface, like the laboratory and currency serializers in mapBindings.
			injectionBinder.Bind<jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.shield.ShieldPurchaseMutableModel, string[]>>().To<jalnemex.strategy.shield.ShieldPurchaseMutableModelSerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.ShieldSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.shield.UpdateShieldPurchaseModelsSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.shield.UpdateShieldPurchaseModelsSignal>().To<jalnemex.strategy.shield.UpdateShieldPurchaseModelsCommand>();
			// jalnemex.strategy.sound
			injectionBinder.Bind<jalnemex.strategy.sound.BuildingSoundImmutableModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.ChangeAmbienceSignal>().ToSingleton().CrossContext();
			// The ambience change and the building, sound type, character and projectile sound
			// signals run commands; the stop, resume and tune signals have none here.
			commandBinder.Bind<jalnemex.strategy.sound.ChangeAmbienceSignal>().To<jalnemex.strategy.sound.ChangeAmbienceCommand>();
			injectionBinder.Bind<jalnemex.strategy.sound.CharacterSoundImmutableModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.ExecuteRequestedSoundSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.PlayBuildingSoundSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.sound.PlayBuildingSoundSignal>().To<jalnemex.strategy.sound.PlayBuildingSoundCommand>();
			injectionBinder.Bind<jalnemex.strategy.sound.PlaySoundTypeSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.sound.PlaySoundTypeSignal>().To<jalnemex.strategy.sound.PlaySoundTypeCommand>();
			injectionBinder.Bind<jalnemex.strategy.sound.ProjectileSoundImmutableModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.PlayCharacterSoundSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.sound.PlayCharacterSoundSignal>().To<jalnemex.strategy.sound.PlayCharacterSoundCommand>();
			injectionBinder.Bind<jalnemex.strategy.sound.PlayProjectileSoundSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.sound.PlayProjectileSoundSignal>().To<jalnemex.strategy.sound.PlayProjectileSoundCommand>();
			injectionBinder.Bind<jalnemex.strategy.sound.ResumeAmbienceSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.SoundImmutableModelDeserializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.SoundSetModel>().ToSingleton().CrossContext();
			// The only binding in this method without CrossContext. Other contexts cannot inject
			// SoundController, and PostLaunch creates this context's one instance.
			injectionBinder.Bind<jalnemex.strategy.sound.SoundController>().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.sound.StopAmbienceSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.StopSfxSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.TuneDownAmbienceSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.sound.TuneUpAmbienceSignal>().ToSingleton().CrossContext();
			// jalnemex.strategy.specialOffers
			injectionBinder.Bind<jalnemex.strategy.specialOffers.SpecializedOfferActivatedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.specialOffers.SpecialOfferBought>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.specialOffers.SpecialOfferBuy>().ToSingleton().CrossContext();
			// Buying a special offer runs SpecialOfferBuyCommand. SpecialOffersService is the
			// singleton that PostLaunch loads.
			commandBinder.Bind<jalnemex.strategy.specialOffers.SpecialOfferBuy>().To<jalnemex.strategy.specialOffers.SpecialOfferBuyCommand>();
			injectionBinder.Bind<jalnemex.strategy.specialOffers.SpecialOffersModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.specialOffers.SpecialOffersService>().ToSingleton().CrossContext();
			// jalnemex.strategy.speedUpToken
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SaveSpeedUpTokenInventorySignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpInventoryViewComposer>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.UpdateSpeedUpTokenTargetData>().ToSingleton().CrossContext();
			// jalnemex.strategy.starBonus
			injectionBinder.Bind<jalnemex.strategy.starBonus.IncreaseStarBonusStarCountSignal>().ToSingleton().CrossContext();
			// Increasing the star bonus count and saving the star bonus model each run their
			// command.
			commandBinder.Bind<jalnemex.strategy.starBonus.IncreaseStarBonusStarCountSignal>().To<jalnemex.strategy.starBonus.IncreaseStarBonusStarCountCommand>();
			injectionBinder.Bind<jalnemex.strategy.starBonus.SaveStarBonusModelSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.starBonus.SaveStarBonusModelSignal>().To<jalnemex.strategy.starBonus.SaveStarBonusModelCommand>();
			// jalnemex.strategy.telemetry
			injectionBinder.Bind<jalnemex.strategy.telemetry.Telemetry>().ToSingleton().CrossContext();
			// jalnemex.strategy.vip
			injectionBinder.Bind<jalnemex.strategy.vip.VipLevelSelectedSignal>().ToSingleton().CrossContext();
			// VipService is the singleton that PostLaunch loads. VipStatusModel and the VIP
			// signals are shared, without commands here.
			injectionBinder.Bind<jalnemex.strategy.vip.VipService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.VipStatusModel>().ToSingleton().CrossContext();
			// jalnemex.strategy.vip.controller
			injectionBinder.Bind<jalnemex.strategy.vip.controller.UnlockVipPanelSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipLevelUpSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipPointsTypeChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipSubscriptionStateChangedSignal>().ToSingleton().CrossContext();
			// jalnemex.utility
			injectionBinder.Bind<jalnemex.utility.ImageDownloader>().ToSingleton().CrossContext();
			// pathfinding.controller
			injectionBinder.Bind<global::pathfinding.controller.PathSeekerService>().ToSingleton().CrossContext();
			// scene.editSiteLayout.controller
			injectionBinder.Bind<global::scene.editSiteLayout.controller.SelectedEntityLootAmountChangedSignal>().ToSingleton().CrossContext();
		}

		/// <summary>
		/// The scenes' services, models and signals that the shared parts inject before a scene
		/// binds them: the loading of the home site already creates the tutorial and the missions,
		/// which reach into them.
		/// </summary>
		private void bindSceneParts()
		{
			// None of the bindings in this method has a command in this context; they are
			// singletons, most of them shared across contexts.
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.EntityViewRemovedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::core.spriteanimations.AnimationConfig>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::core.spriteanimations.SpriteAnimiations>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.SelectLevelSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.CreateArmyUnitSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.userInterface.ShowAttackButtonSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CalculateCollectorProducedAmountSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipUpdateTimerSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.VipPointPuchaseConfirmedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.VipSubscriptionPuchaseConfirmedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.ActivateVipPointsTypeSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.ActivateVipSubscriptionTypeSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipSubscriptionAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipSubscriptionCountChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.RequestVipSubscriptionTypePurchaseSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.RequestVipPointsTypePurchaseSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.VipController>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.StashTypePuchaseConfirmedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.CancelEntityPurchaseSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipPointsTypeAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.EntityBoostedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.controller.DeselectEntitySignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.SelectEntitySignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.CameraCenterSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.DeselectSelectedEntitySignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.construction.EntityConstructedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchTypeUpgradedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.EntityUpgradeService>().ToSingleton().CrossContext();
			// MapModel and MapService are shared. ArmyCampDialogSetMediator hands MapService to
			// its view when the home site starts.
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapService>().ToSingleton().CrossContext();
			// The server's handshake, which runs before the home site loads, injects these.
			injectionBinder.Bind<jalnemex.strategy.services.BuildingService>().ToSingleton().CrossContext();
			// UpdateHomeSiteSignal has no command in this context.
			injectionBinder.Bind<jalnemex.strategy.scene.homesite.UpdateHomeSiteSignal>().ToSingleton().CrossContext();
			// Each site binds its own entity and health services over its own health model; these
			// two serve only the start's parts.
			injectionBinder.Bind<jalnemex.strategy.ai.GameEntityService>().ToSingleton();
			// EntityHealthService is local to this context like GameEntityService, while
			// EntityHealthSetModel and DamageEntitySignal below are shared across contexts.
			injectionBinder.Bind<jalnemex.strategy.entity.health.EntityHealthService>().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.entity.health.EntityHealthSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.health.DamageEntitySignal>().ToSingleton().CrossContext();
			// The stealth service, its set model and the visibility signal are all shared across
			// contexts.
			injectionBinder.Bind<jalnemex.strategy.entity.stealth.EntityStealthService>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.stealth.EntityStealthSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.stealth.EntityVisibilityChangedSignal>().ToSingleton().CrossContext();
			// The player's entity set, as the home site binds it.
			var playerContext = injectionBinder.GetBinding<JalnemexContext>(BindingType.Player).value as JalnemexContext;
			// Binds the EntitySetModel object held by the Player JalnemexContext, so an unnamed
			// EntitySetModel injection in any context gets the player's set. It needs
			// BindJalnemexContext(BindingType.Player) to have run first.
			injectionBinder.Bind<EntitySetModel>().To(playerContext.Get<EntitySetModel>()).CrossContext();
			// EntityService is the service that ArmyCampDialogSetMediator asks for entity view
			// sizes.
			injectionBinder.Bind<jalnemex.strategy.entity.EntityService>().ToSingleton().CrossContext();
			// IResourceProvider resolves to DefaultResourceProvider, one instance shared across
			// contexts.
			injectionBinder.Bind<jalnemex.core.pools.IResourceProvider>().To<jalnemex.core.pools.DefaultResourceProvider>().ToSingleton().CrossContext();
			// The loading screens, which open in this context's SafeArea across the scenes' loads.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleLoadingView>().To<jalnemex.strategy.scene.userInterface.BattleLoadingMediator>();
			// Whenever a BattleLoadingView or SceneLoadingView registers, a new mediator of the
			// paired type is made for it.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SceneLoadingView>().To<jalnemex.strategy.scene.userInterface.SceneLoadingMediator>();
		}

		/// <summary>
		/// Makes one side's entity context: a new JalnemexContext holding a new EntitySetModel,
		/// bound under that side's BindingType name and then started.
		/// </summary>
		private void BindJalnemexContext(BindingType bindingType)
		{
			// A fresh context and set on every call, so the player and the enemy never share an
			// EntitySetModel.
			var jalnemexContext = new JalnemexContext();
			jalnemexContext.Bind(new EntitySetModel());
			// Bound by value under the BindingType name, so that name resolves to this very
			// object. bindSceneParts reads it back through GetBinding with BindingType.Player.
			injectionBinder.Bind<JalnemexContext>().To(jalnemexContext).ToName(bindingType).CrossContext();
			// Start runs last, once the EntitySetModel has been bound into the context.
			jalnemexContext.Start();
		}
	}
}
