/*
 * Sets up the dependency-injection context for a battle scene. mapBindings takes the UI root from
 * this scene and the shared UI controller and enemy entity set from MainContext, then binds the
 * battle's models, services, signals, view mediators and command chains. After that, signals drive
 * the battle: StartSignal builds the models, LoadBattleSignal loads a battle, FramePassedSignal
 * advances projectiles and behaviors, and EntityDestroyedSignal and EndBattleSignal update the
 * star count and save. OnRemove unbinds the listed cross-context entries and the smartBinder
 * bindings, and PostLaunch creates the battle camera controller once all bindings exist.
 */
using jalnemex.core.context;
using jalnemex.core.extensions;
using jalnemex.strategy.animation;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.buildings;
using jalnemex.strategy.context;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.experience;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.pathfinding.controller;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.shield;
using jalnemex.strategy.ai;
using jalnemex.strategy.strings;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;
using jalnemex.strategy.multiplayer;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.pathfinding;

namespace jalnemex.strategy.scene.battlesite
{
	public class BattleSiteContext : SignalContext
	{
		/// <summary>
		/// Wraps injectionBinder. Bindings made through it are released together by the UnbindAll
		/// call in unmapBindings, so they don't need their own Unbind lines there.
		/// </summary>
		protected SingletonCrossContextBinder smartBinder;

		public BattleSiteContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		protected override void mapBindings()
		{
			// The base bindings are mapped first, so the binders used below are ready and base
			// entries can be bound again here.
			base.mapBindings();

			// Created here rather than in the constructor because it wraps injectionBinder, which
			// must already exist.
			this.smartBinder = new SingletonCrossContextBinder(injectionBinder);

			// The parser service is bound here only when this battle context is the first context
			// created.
			if(firstContext == this)
			{
				injectionBinder.Bind<CSVFileParserService>().ToSingleton();
			}

			// The context view is cast to a GameObject and the "UI" child is looked up and
			// dereferenced at once, so the scene must contain an object of that name under this
			// view.
			GameObject contextGameObject = contextView as GameObject;
			GameObject UIGameObject = contextGameObject.transform.FindInHeirarchy("UI", true).gameObject;

			// Bound under the name "UI", so only injections that ask for a GameObject by that name
			// receive it.
			smartBinder.Bind<GameObject>().To(UIGameObject).ToName("UI");

			var mainContext = firstContext as MainContext;
			// The UI controller belongs to MainContext, and setting ContextView points that shared
			// controller at this scene's UI root.
			var uiController = mainContext.injectionBinder.GetInstance(typeof ( UIControllerNew )) as UIControllerNew;

			uiController.ContextView = UIGameObject;

			var playerContextBinding = mainContext.injectionBinder.GetBinding<JalnemexContext>(BindingType.Player);
			var playerContext = playerContextBinding.value as JalnemexContext;

			// The enemy context is looked up by its BindingType key in MainContext; its value is
			// cast and used below without a null check.
			var enemyContextBinding = mainContext.injectionBinder.GetBinding<JalnemexContext>(BindingType.Enemy);
			var enemyContext = enemyContextBinding.value as JalnemexContext;

			// Gives code that asks for a string named ResourceDescriptions the resource path for
			// the battle site's descriptions.
			injectionBinder.Bind<string>().To("data/battleSite/ResourceDescriptions").ToName(ResourceType.ResourceDescriptions);

			// Entities
			injectionBinder.Bind<ISerializer<EntityMutableModel, string[]>>().To<EntityMutableModelSerializer>().ToSingleton();
			injectionBinder.Bind<EntityMutableSetModelSerializer>().ToSingleton();
			injectionBinder.Bind<IDeserializer<EntityLootMutableModel, string[]>>().To<EntityLootMutableModelDeserializer>().ToSingleton();
			injectionBinder.Bind<EntityLootMutableSetModelDeserializer>().ToSingleton();
			injectionBinder.Bind<EntityLootSetModelDeserializer>().ToSingleton();

	        // Entity Health
			injectionBinder.Bind<IdentifiableSetModelDeserializer<EntityHealthMutableModel>>().ToSingleton();

			// Map
			injectionBinder.Bind<MapModelDeserializer>().ToSingleton();

			// Camera
			injectionBinder.Bind<CameraModelDeserializer>().ToSingleton();
			injectionBinder.Bind<DefaultCameraModelDeserializer>().ToSingleton();

			// Entity Border
			injectionBinder.Bind<EntityBorderModelDeserializer>().ToSingleton();

			// Entity
			// The battle's own map model and map, entity, health, upgrade and game-entity services,
			// not MainContext's shared ones (bound again, those keep their instance): they hold this
			// scene's entities.
			injectionBinder.Bind<MapService>().ToSingleton();

			injectionBinder.Bind<EntityService>().ToSingleton();
			injectionBinder.Bind<EntityLootService>().ToSingleton().CrossContext();
			injectionBinder.Bind<EntityHealthService>().ToSingleton();
			
			injectionBinder.Bind<EntityStealthService>().ToSingleton();

			injectionBinder.Bind<MapModel>().ToSingleton();

			injectionBinder.Bind<EntityBorderModel>().ToSingleton();

			// The battle's entity set is the enemy context's own instance rather than a new one,
			// so the battle operates on the enemy's entities. It is made cross-context so other
			// contexts resolve that same object.
			var entitySetModel = enemyContext.Get<EntitySetModel>();
			injectionBinder.Bind<EntitySetModel>().To( entitySetModel ).ToSingleton().CrossContext();
			injectionBinder.Bind<EntityHealthSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<EntityLootSetModel>().ToSingleton().CrossContext();

			commandBinder.Bind<SaveEntitySetModelSignal>().To<SaveEntitySetModelCommand>();

			mediationBinder.Bind<EnemyRaidView>().To<EnemyRaidMediator>();
			mediationBinder.Bind<SiteView>().To<BattleSiteMediator>();
			mediationBinder.Bind<MapView>().To<MapMediator>();
			mediationBinder.Bind<CameraShakeView>().To<CameraShakeMediator>();
			mediationBinder.Bind<ReloadView>().To<ReloadMediator>();
			mediationBinder.Bind<global::animation.BattleAnimationView>().To<BattleAnimationMediator>();

			injectionBinder.Bind<BattleSiteStartedSignal>().ToSingleton();
			injectionBinder.Bind<ShakeCameraSignal>().ToSingleton();
			injectionBinder.Bind<MapInitializedSignal>().ToSingleton();
			injectionBinder.Bind<EntityBorderChangedSignal>().ToSingleton();

			// Touch input signals are routed to battle-specific commands. Pooled reuses the
			// command objects for these frequent events.
			commandBinder.Bind<BeginBaseTouchSignal>().To<BeginBattleSiteTouchCommand>().Pooled();
			commandBinder.Bind<MoveBaseTouchSignal>().To<MoveBattleSiteTouchCommand>().Pooled();
			commandBinder.Bind<EndBaseTouchSignal>().To<EndBattleSiteTouchCommand>().Pooled();

			injectionBinder.Bind<SecondPassedSignal>().ToSingleton();
			commandBinder.Bind<SecondPassedSignal>().To<global::jalnemex.strategy.scene.loading.CheckIdleCommand>();
			// Runs on every frame in this order: pending projectile effects are applied before
			// projectiles move, and behaviors tick last.
			commandBinder.Bind<FramePassedSignal>().InSequence()
				.To<ApplyProjectileEffectsCommand>()
				.To<UpdateProjectilesCommand>()
				.To<TickBehaviorServiceCommand>()
				.Pooled();

			injectionBinder.Bind<MapTileTouchBegunSignal>().ToSingleton();
			commandBinder.Bind<BeginMapTileTouchSignal>().To<BeginMapTileTouchCommand>();

			injectionBinder.Bind<MapTileTouchEndedSignal>().ToSingleton();
			commandBinder.Bind<EndMapTileTouchSignal>().To<EndMapTileTouchCommand>();

			// These state bindings are cross-context so other contexts can watch the battle's
			// state and star count; unmapBindings removes them.
			injectionBinder.Bind<BattleSiteStateModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<BattleSiteEnteredStateSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<BattleStarCountChangedSignal>().ToSingleton().CrossContext();
			
			commandBinder.Bind<BattleSiteEnteredStateSignal>().To<HandleBattleSiteStateEnteredCommand>();

			// Battle Log
			injectionBinder.Bind<CreateAttackLogSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<CreateAttackLogSignal>().To<CreateAttackLogCommand>();
			
			// Ends a battle in order: the star count is updated before the battle model is saved,
			// then the battle is ended, and only afterwards are projectiles, units and runtime
			// behaviors cleared.
			commandBinder.Bind<EndBattleSignal>().InSequence()
				.To<singlePlayerBattleSite.UpdateBattleStarCountCommand>()
				.To<SaveBattleModelCommand>()
				.To<EndBattleCommand>()
			    .To<ClearProjectilesCommand>()
				.To<UnloadAllUnitsCommand>()
				.To<ClearRuntimeBehaviorsCommand>();

			// Map Weight
			smartBinder.Bind<MapWeightController>();

			// Camera
			smartBinder.Bind<EntityDestroyedSignal>();
			smartBinder.Bind<EntityDestroyingSignal>();

			injectionBinder.Bind<CameraRepositionedSignal>().ToSingleton();
			injectionBinder.Bind<CameraRepositionEndSignal>().ToSingleton();

			commandBinder.Bind<RepositionCameraSignal>().To<RepositionCameraCommand>();
			commandBinder.Bind<PinchCameraSignal>().To<PinchCameraCommand>();

			smartBinder.Bind<BattleBaseUnitService>();
			smartBinder.Bind<UnitAddSignal>();
			smartBinder.Bind<UnitSpawnSignal>();
			smartBinder.Bind<UnitStartBehaviorSignal>();
			smartBinder.Bind<UnitCountUpdatedSignal>();
			smartBinder.Bind<UnitSpawnedSignal>();

			smartBinder.Bind<BuildingService>();
			injectionBinder.Bind<EntityUpgradeService>().ToSingleton();
			smartBinder.Bind<BuildingViewController>();
			smartBinder.Bind<TroopDeployedInRestrictedAreaSignal>();
			commandBinder.Bind<DeploySelectedArmyUnitSignal>().To<DeploySelectedArmyUnitCommand>();

			// Army
			smartBinder.Bind<ArmyEntitySelectedSignal>();
			smartBinder.Bind<SelectArmyEntitySignal>();
			commandBinder.Bind<SelectArmyEntitySignal>().To<SelectArmyEntityCommand>();

			// Loading a unit creates its behavior, spawns it and sets up its health before the
			// behavior starts, then refreshes the unit count.
			commandBinder.Bind<UnitLoadSignal>().InSequence()
				.To<UnitCreateBehavior>()
				.To<UnitSpawnCommand>()
				.To<UnitInitializeHealthCommand>()
				.To<UnitStartBehaviorCommand>()
				.To<UpdateUnitCountCommand>();

			// Unloading and removing a unit run the same two steps: the behavior is destroyed
			// before the unit is despawned.
			commandBinder.Bind<UnitUnloadSignal>().InSequence()
				.To<UnitDestroyBehaviorCommand>()
				.To<UnitDespawnCommand>();

			commandBinder.Bind<UnitRemoveSignal>().InSequence()
				.To<UnitDestroyBehaviorCommand>()
				.To<UnitDespawnCommand>();

			// Shield
			smartBinder.Bind<DecreaseShieldDurationSignal>();
			// Each shield signal first shortens the duration, then counts an attack.
			commandBinder.Bind<DecreaseShieldDurationSignal>().InSequence()
				.To<DecreaseShieldDurationCommand>()
				.To<IncreaseShieldAttackCountCommand>();

			// Once removes this binding after its first use, so the battle starts with the first
			// spawned unit and later spawns don't start it again.
			commandBinder.Bind<UnitSpawnedSignal>().To<StartBattleCommand>().Once();

			// AttackService is also unbound by type from the cross-context binder in
			// unmapBindings, beyond the smartBinder release.
			smartBinder.Bind<IAttackService>().To<AttackService>();

			// Behavior States
			smartBinder.Bind<GameBehaviorService>();
			injectionBinder.Bind<GameEntityService>().ToSingleton();

			// Each unit view layer gets two mediators, one for the view and one for the behavior.
			mediationBinder.Bind<UnitViewLayer>().To<UnitViewMediator>().To<NewUnitBehaviorMediator>();
			
			mediationBinder.Bind<BattleCurrencyPanelView>().To<BattleCurrencyPanelMediator>();

			// Walkable Nodes
			commandBinder.Bind<EntitySetModelLoadedSignal>().To<UpdateWalkableNodesCommand>();

			injectionBinder.Bind<EntityHealthSetModelGeneratedSignal>().ToSingleton();

			injectionBinder.Bind<ProjectileEnteredStateSignal>().ToSingleton();
			injectionBinder.Bind<ProjectileExitedStateSignal>().ToSingleton();
			commandBinder.Bind<SpawnProjectileSignal>().To<SpawnProjectileCommand>();
			injectionBinder.Bind<ProjectilesUpdatedSignal>().ToSingleton();

			mediationBinder.Bind<ProjectileSetView>().To<ProjectileSetMediator>();

			mediationBinder.Bind<InsufficientFundsView>().To<InsufficientFundsMediator>();

			commandBinder.Bind<DamageEntitySignal>().To<DamageEntityCommand>().Pooled();
			injectionBinder.Bind<EntityHealthChangedSignal>().ToSingleton();
			injectionBinder.Bind<EarnedLootAmountChangedSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<EntityHealthChangedSignal>().To<UpdateLootCommand>().Pooled();

			mediationBinder.Bind<HealthDialogSetView>().To<HealthDialogSetMediator>();

			injectionBinder.Bind<EntityViewMovedSignal>().ToSingleton();
			injectionBinder.Bind<EntityViewRepositionedSignal>().ToSingleton();
			smartBinder.Bind<EntityCurrencyAnimationSignal>();

			// Entity Destroyed
			commandBinder.Bind<global::army.controller.UnitDetonatedSignal>().InSequence()
				.To<CleanupEntityCommand>()
				.To<global::scene.battlesite.controller.BattleSiteEntityDestroyedCommad>();

			// Experience is computed before the entity is cleaned up. Walkable nodes are
			// recomputed after cleanup, and the save follows the star update, so each step sees
			// the result of the one before.
			commandBinder.Bind<EntityDestroyedSignal>().InSequence()
				.To<CalculateLevelToExperienceCommand>()
				.To<CleanupEntityCommand>()
				.To<UpdateBaseDamageCommand>()
				.To<singlePlayerBattleSite.UpdateBattleStarCountCommand>()
				.To<UpdateWalkableNodesCommand>()
				.To<SaveBattleModelCommand>()
				.To<global::scene.battlesite.controller.BattleSiteEntityDestroyedCommad>();

			injectionBinder.Bind<DestroyedBuildingPercentageChangedSignal>().ToSingleton().CrossContext();

			// Stealth
			injectionBinder.Bind<EntityStealthSetModel>().ToSingleton();
			injectionBinder.Bind<EntityStealthSetModelGeneratedSignal>().ToSingleton();
			injectionBinder.Bind<EntityVisibilityChangedSignal>().ToSingleton();
			commandBinder.Bind<ShowHiddenRevealableBuildingsSignal>().To<ShowHiddenRevealableBuildingsCommand>();

			commandBinder.Bind<DestroyedBuildingPercentageChangedSignal>().To<DestroyedBuildingPercentageChangedCommand>().Pooled();

			// Wall
			injectionBinder.Bind<WallSetModel>().ToSingleton();


			// Multiplayer battle
			injectionBinder.Bind<LoadedMultiplayerBattleSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<LoadedMultiplayerBattleSignal>().InSequence()
			    .To<LoadedMultiplayerBattleCommand>();
			
			injectionBinder.Bind<PrepareBattleSignal>().ToSingleton().CrossContext();
			// Preparing a multiplayer battle clears runtime behaviors, opens the loading screen
			// and then loads the battle. The load command is also bound directly to
			// LoadMultiplayerBattleSignal below.
			commandBinder.Bind<PrepareBattleSignal>().InSequence()
			    .To<ClearRuntimeBehaviorsCommand>()
				.To<OpenScreenLoadingWithDelayCommand>()
			    .To<LoadMultiplayerBattleCommand>();

			smartBinder.Bind<BattleLoadedSignal>();
			commandBinder.Bind<BattleLoadedSignal>().To<BattleLoadedCommand>();

			injectionBinder.Bind<LoadMultiplayerBattleSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<LoadMultiplayerBattleSignal>()
			    .To<LoadMultiplayerBattleCommand>();

			injectionBinder.Bind<LoadMultiplayerOpponentSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<LoadMultiplayerOpponentSignal>().To<LoadMultiplayerOpponentCommand>();

			injectionBinder.Bind<ConfirmSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<CancelSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<ConfirmSpecialCurrencyPurchaseSignal>().To<ConfirmSpecialCurrencyPurchaseCommand>();

			injectionBinder.Bind<MatchPuchaseConfirmedSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<MatchPuchaseConfirmedSignal>().To<RemoveMatchCostFromResourcesCommand>();

			injectionBinder.Bind<UpdateWalkableNodesSignal>().ToSingleton();
			commandBinder.Bind<UpdateWalkableNodesSignal>().To<UpdateWalkableNodesCommand>();

			commandBinder.Bind<ZoomOutCameraSignal>().To<ZoomOutCameraCommand>();

			injectionBinder.Bind<LoadBattleSignal>().ToSingleton().CrossContext();
			// Builds the battle in dependency order: the battle model is loaded and saved, then
			// entities are loaded before loot, health and stealth are derived from them. Walkable
			// nodes and the mask border are computed once entities exist, building behaviors come
			// next, and FinishLoadBattleCommand runs last.
			commandBinder.Bind<LoadBattleSignal>().InSequence()
				.To<LoadBattleModelCommand>()
				.To<SaveBattleModelCommand>()
				.To<LoadEntitySetModelCommand>()
				.To<LoadEntityLootSetModelCommand>()
				.To<GenerateEntityHealthSetModelCommand>()
				.To<GenerateEntityStealthSetModelCommand>()
				.To<UpdateWalkableNodesCommand>()
				.To<CalculateEntityMaskBorderCommand>()
				.To<LoadBuildingBehaviorsCommand>()
				.To<FinishLoadBattleCommand>();

			// Building view layers get four mediators, covering general, wall, battle and storage
			// behavior.
			mediationBinder.Bind<BuildingViewLayer>().To<BuildingMediator>().To<BaseWallMediator>().To<BuildingBattleMediator>().To<BattleStorageMediator>();

			smartBinder.Bind<PathSeeker>();

			smartBinder.Bind<BattleCameraController>();

			injectionBinder.Bind<SiteStartedSignal>().ToSingleton();
			// Once applies to the whole StartSignal binding, so this initialization chain runs
			// only for the first StartSignal. Each model is initialized before
			// StartBattleSiteCommand, and the chain ends with the same projectile-effect command
			// used every frame.
			commandBinder.Bind<StartSignal>().InSequence()
				.To<InitializeBattleModelCommand>()
				.To<InitializeMapModelCommand>()
				.To<jalnemex.strategy.scene.camera.InitializeCameraModelCommand>()
				.To<jalnemex.strategy.entity.InitializeEntitySetModelCommand>()
				.To<InitializeEntityHealthSetModelCommand>()
				.To<InitializeEntityBorderModelCommand>()
				.To<InitializeBattleLogSetModelCommand>()
				.To<InitializePathSeekerModelCommand>()
				.To<StartBattleSiteCommand>()
				.To<ApplyProjectileEffectsCommand>().Once();
			
			mediationBinder.Bind<BattleView>().To<BattleMediator>();
			mediationBinder.Bind<BattleEndView>().To<BattleEndMediator>();
			mediationBinder.Bind<AlertSetView>().To<AlertSetMediator>();
			mediationBinder.Bind<SurrenderView>().To<SurrenderMediator>();
			mediationBinder.Bind<BattleUnitsView>().To<BattleUnitsMediator>();

			commandBinder.Bind<MakeUnitActiveSignal>().To<MakeUnitActiveCommand>();

			commandBinder.Bind<ExecuteBattleSiteStateTransitionSignal>().To<ExecuteBattleSiteStateTransitionCommand>();

			commandBinder.Bind<EndBattleSearchSignal>().To<EndBattleSearchCommand>();
		}

		// We have to manually unmap bindings because the child context does not get removed with the parent context
		public override void OnRemove()
		{
			// The bindings are unmapped before the base removal, while this context and its
			// binders are still intact.
			unmapBindings();

			base.OnRemove();
		}

		/// <summary>
		/// Only the types listed here are unbound from the shared cross-context binder; bindings
		/// made through smartBinder are released by the final UnbindAll.
		/// </summary>
		protected void unmapBindings()
		{
			// Everything bound with CrossContext is removed here so the next battle context can
			// bind fresh instances. The load and prepare signals are removed from the cross-context
			// binder as well.
			injectionBinder.CrossContextBinder.Unbind<SiteStartedSignal>();
			injectionBinder.CrossContextBinder.Unbind<EntitySetModel>();
			injectionBinder.CrossContextBinder.Unbind<AttackService>();
			injectionBinder.CrossContextBinder.Unbind<EntityHealthSetModel>();
			injectionBinder.CrossContextBinder.Unbind<EntityLootSetModel>();
			injectionBinder.CrossContextBinder.Unbind<EntityLootService>();
			injectionBinder.CrossContextBinder.Unbind<BattleSiteStateModel>();
			injectionBinder.CrossContextBinder.Unbind<BattleSiteEnteredStateSignal>();
			injectionBinder.CrossContextBinder.Unbind<CreateAttackLogSignal>();
			injectionBinder.CrossContextBinder.Unbind<DestroyedBuildingPercentageChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<BattleStarCountChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<EarnedLootAmountChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<PrepareBattleSignal>();
			injectionBinder.CrossContextBinder.Unbind<LoadBattleSignal>();
			injectionBinder.CrossContextBinder.Unbind<LoadMultiplayerBattleSignal>();
			injectionBinder.CrossContextBinder.Unbind<LoadMultiplayerOpponentSignal>();
			injectionBinder.CrossContextBinder.Unbind<LoadedMultiplayerBattleSignal>();
			injectionBinder.CrossContextBinder.Unbind<ConfirmSpecialCurrencyPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<CancelSpecialCurrencyPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<MatchPuchaseConfirmedSignal>();

			// Releases every binding made through the wrapper, including the signals, services and
			// controllers bound through smartBinder above.
			smartBinder.UnbindAll();
		}

		/// <summary>
		/// The camera controller is created only after launch, when every binding above exists, so
		/// its dependencies can be resolved.
		/// </summary>
		public override void PostLaunch()
		{
			injectionBinder.Instantiate<BattleCameraController>();
		}
	}
}
