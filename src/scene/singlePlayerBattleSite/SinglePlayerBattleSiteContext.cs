/*
 * Builds the StrangeIoC context for a single-player battle scene. mapBindings takes MainContext's
 * UIControllerNew and points it at this scene's "UI" object, then takes the enemy context's
 * EntitySetModel and shares it cross-context, so the battle runs on the enemy's entities. It then
 * binds this scene's services, models, signals, mediators and command chains. StartSignal
 * initializes the models in order, once; LoadBattleSignal loads entities and derives health,
 * stealth and walkable nodes; FramePassedSignal drives projectiles and behaviors;
 * EntityDestroyedSignal and EndBattleSignal update stars and save the battle. OnRemove takes back
 * the cross-context and smartBinder bindings before the context goes away.
 */
using jalnemex.core.context;
using jalnemex.core.extensions;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.context;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.experience;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.pathfinding.controller;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using scene.battlesite.controller;
using jalnemex.strategy.ai;
using jalnemex.strategy.shield;
using jalnemex.strategy.buildings;
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.animation;
using jalnemex.strategy.army;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    #region SinglePlayerBattleSiteContext

    /// <summary>
    /// Holds the bindings for one battle scene; SinglePlayerBattleSiteContextView.Start creates it
    /// with that view.
    /// </summary>
    public class SinglePlayerBattleSiteContext : SignalContext
    {
        /// <summary>
        /// Wrapper over injectionBinder, created in mapBindings; unmapBindings releases it with
        /// UnbindAll.
        /// </summary>
        protected SingletonCrossContextBinder smartBinder;

        public SinglePlayerBattleSiteContext(MonoBehaviour contextView) : base(contextView)
        {
        }

        #region Overrides
        protected override void mapBindings()
        {
            // Base bindings go first, and smartBinder is created over injectionBinder before any
            // smartBinder.Bind call below.
            base.mapBindings();
            this.smartBinder = new SingletonCrossContextBinder(injectionBinder);

            // The CSV parser service is bound here only when this context is the first context
            // created.
            if (Context.firstContext == this)
            {
                injectionBinder.Bind<CSVFileParserService>().ToSingleton();
            }

            // The context view's hierarchy is searched for an object named "UI". That object is
            // bound by name and assigned to the shared UIControllerNew, so the controller works
            // against this scene's UI object.
            var startCanvas = contextView as GameObject;
            var ui = startCanvas.transform.FindInHeirarchy("UI", true).gameObject;

            var main = Context.firstContext as MainContext;
            smartBinder.Bind<GameObject>().To(ui).ToName("UI");
            var uiController = main.injectionBinder.GetInstance(typeof(UIControllerNew)) as UIControllerNew;
            uiController.ContextView = ui;

            // A scene-specific data path, bound by name under ResourceType.ResourceDescriptions.
            injectionBinder.Bind<string>().To("data/singlePlayerBattleSite/ResourceDescriptions").ToName(ResourceType.ResourceDescriptions);

            var playerBinding = main.injectionBinder.GetBinding<JalnemexContext>(BindingType.Player);
            var playerContext = playerBinding.value as JalnemexContext;

            // The enemy context, taken from MainContext's binding named BindingType.Enemy,
            // supplies the EntitySetModel this battle works on.
            var enemyBinding = main.injectionBinder.GetBinding<JalnemexContext>(BindingType.Enemy);
            var enemyContext = enemyBinding.value as JalnemexContext;

            injectionBinder.Bind<ResourceLoaderService>().ToSingleton();
            injectionBinder.Bind<ISerializer<EntityMutableModel, string[]>>().To<EntityMutableModelSerializer>().ToSingleton();
            injectionBinder.Bind<EntityMutableSetModelSerializer>().ToSingleton();
            injectionBinder.Bind<IDeserializer<EntityLootMutableModel, string[]>>().To<EntityLootMutableModelDeserializer>().ToSingleton();
            injectionBinder.Bind<EntityLootMutableSetModelDeserializer>().ToSingleton();
            injectionBinder.Bind<EntityLootSetModelDeserializer>().ToSingleton();
            injectionBinder.Bind<MapModelDeserializer>().ToSingleton();
            injectionBinder.Bind<CameraModelDeserializer>().ToSingleton();
            injectionBinder.Bind<DefaultCameraModelDeserializer>().ToSingleton();
            injectionBinder.Bind<EntityBorderModelDeserializer>().ToSingleton();
            // The battle's own map model and map, entity, health, upgrade and game-entity services,
            // not MainContext's shared ones (bound again, those keep their instance): they hold this
            // scene's entities.
            injectionBinder.Bind<MapService>().ToSingleton();
            injectionBinder.Bind<EntityService>().ToSingleton();
            // Unlike its neighbours, this service is marked CrossContext, so other contexts
            // resolve the same instance; unmapBindings removes it from the cross-context binder.
            injectionBinder.Bind<EntityLootService>().ToSingleton().CrossContext();
            injectionBinder.Bind<EntityHealthService>().ToSingleton();
            injectionBinder.Bind<EntityStealthService>().ToSingleton();
            injectionBinder.Bind<MapModel>().ToSingleton();
            injectionBinder.Bind<EntityBorderModel>().ToSingleton();

            var entitySetModel = enemyContext.Get<EntitySetModel>();
            // The enemy's existing EntitySetModel instance becomes this context's singleton and is
            // shared cross-context. Loading and saving commands here therefore read and write the
            // enemy's data. The health and loot set models below are shared the same way.
            injectionBinder.Bind<EntitySetModel>().To(entitySetModel).ToSingleton().CrossContext();
            injectionBinder.Bind<EntityHealthSetModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<EntityLootSetModel>().ToSingleton().CrossContext();

            commandBinder.Bind<SaveEntitySetModelSignal>().To<SaveEntitySetModelCommand>();
            
            mediationBinder.Bind<EnemyRaidView>().To<EnemyRaidMediator>();
            mediationBinder.Bind<SiteView>().To<BattleSiteMediator>();
            mediationBinder.Bind<MapView>().To<battlesite.MapMediator>();
            mediationBinder.Bind<ReloadView>().To<ReloadMediator>();

            injectionBinder.Bind<BattleSiteStartedSignal>().ToSingleton();
            injectionBinder.Bind<ShakeCameraSignal>().ToSingleton();
            injectionBinder.Bind<MapInitializedSignal>().ToSingleton();
            injectionBinder.Bind<EntityBorderChangedSignal>().ToSingleton();

            // Pooled commands are reused between dispatches rather than created anew, which suits
            // touch signals that fire many times a second.
            commandBinder.Bind<BeginBaseTouchSignal>().To<BeginBattleSiteTouchCommand>().Pooled();
            commandBinder.Bind<MoveBaseTouchSignal>().To<MoveBattleSiteTouchCommand>().Pooled();
            commandBinder.Bind<EndBaseTouchSignal>().To<EndBattleSiteTouchCommand>().Pooled();

            injectionBinder.Bind<SecondPassedSignal>().ToSingleton();
            // Each SecondPassedSignal dispatch runs CheckIdleCommand.
            commandBinder.Bind<SecondPassedSignal>().To<CheckIdleCommand>();

            smartBinder.Bind<MapWeightController>();

            // Runs on every frame, in this order: projectile effects are applied, then projectiles
            // are updated, then the behavior service ticks.
            commandBinder.Bind<FramePassedSignal>().InSequence()
                .To<ApplyProjectileEffectsCommand>()
                .To<UpdateProjectilesCommand>()
                .To<TickBehaviorServiceCommand>()
                .Pooled();

            injectionBinder.Bind<MapTileTouchBegunSignal>().ToSingleton();
            commandBinder.Bind<BeginMapTileTouchSignal>().To<BeginMapTileTouchCommand>();
            injectionBinder.Bind<MapTileTouchEndedSignal>().ToSingleton();
            commandBinder.Bind<EndMapTileTouchSignal>().To<EndMapTileTouchCommand>();

            // The battle state model and its state and star signals are shared cross-context, so
            // other contexts can observe this battle's progress.
            injectionBinder.Bind<BattleSiteStateModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<BattleSiteEnteredStateSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<BattleStarCountChangedSignal>().ToSingleton().CrossContext();
            commandBinder.Bind<BattleSiteEnteredStateSignal>().To<HandleBattleSiteStateEnteredCommand>();
            // When a battle ends, the star count is updated before anything is saved. Then the
            // battle and single-player set models are saved, the battle is ended, and projectiles,
            // units and runtime behaviors are cleared, in that order.
            commandBinder.Bind<EndBattleSignal>().InSequence()
                .To<UpdateBattleStarCountCommand>()
                .To<SaveBattleModelCommand>()
                .To<UpdateSinglePlayerBattleSetModelCommand>()
                .To<SaveSinglePlayerBattleSetModelCommand>()
                .To<battlesite.EndBattleCommand>()
                .To<ClearProjectilesCommand>()
                .To<UnloadAllUnitsCommand>()
                .To<ClearRuntimeBehaviorsCommand>();

            smartBinder.Bind<EntityDestroyedSignal>();
            smartBinder.Bind<EntityDestroyingSignal>();

            injectionBinder.Bind<CameraRepositionedSignal>().ToSingleton();
            injectionBinder.Bind<CameraRepositionEndSignal>().ToSingleton();
            commandBinder.Bind<RepositionCameraSignal>().To<RepositionCameraCommand>();
            commandBinder.Bind<PinchCameraSignal>().To<PinchCameraCommand>();

            injectionBinder.Bind<EntityUpgradeService>().ToSingleton();
            smartBinder.Bind<BattleBaseUnitService>();
            smartBinder.Bind<UnitAddSignal>();
            smartBinder.Bind<UnitSpawnSignal>();
            smartBinder.Bind<UnitStartBehaviorSignal>();
            smartBinder.Bind<UnitCountUpdatedSignal>();
            smartBinder.Bind<UnitSpawnedSignal>();
            smartBinder.Bind<BuildingViewController>();
            smartBinder.Bind<BuildingService>();
            smartBinder.Bind<TroopDeployedInRestrictedAreaSignal>();
            commandBinder.Bind<DeploySelectedArmyUnitSignal>().To<DeploySelectedArmyUnitCommand>();
            smartBinder.Bind<ArmyEntitySelectedSignal>();
            smartBinder.Bind<SelectArmyEntitySignal>();
            commandBinder.Bind<SelectArmyEntitySignal>().To<SelectArmyEntityCommand>();
            // Loading a unit creates its behavior, spawns it and sets up its health before the
            // behavior starts. The unit count is updated last.
            commandBinder.Bind<UnitLoadSignal>().InSequence()
                .To<UnitCreateBehavior>()
                .To<UnitSpawnCommand>()
                .To<UnitInitializeHealthCommand>()
                .To<UnitStartBehaviorCommand>()
                .To<UpdateUnitCountCommand>();
            // Unloading and removing a unit run the same chain: the behavior is destroyed before
            // the unit is despawned.
            commandBinder.Bind<UnitUnloadSignal>().InSequence()
                .To<UnitDestroyBehaviorCommand>()
                .To<UnitDespawnCommand>();
            commandBinder.Bind<UnitRemoveSignal>().InSequence()
                .To<UnitDestroyBehaviorCommand>()
                .To<UnitDespawnCommand>();
            // With Once, this binding is dropped after its first dispatch. The first
            // UnitSpawnedSignal starts the battle; later spawns do not start it again.
            commandBinder.Bind<UnitSpawnedSignal>().To<StartBattleCommand>().Once();

            smartBinder.Bind<PathSeeker>();
            smartBinder.Bind<IAttackService>().To<AttackService>();
            smartBinder.Bind<GameBehaviorService>();
            injectionBinder.Bind<GameEntityService>().ToSingleton();
            smartBinder.Bind<DecreaseShieldDurationSignal>();
            // Each UnitViewLayer gets both mediators. Likewise, BuildingViewLayer below gets
            // three.
            mediationBinder.Bind<UnitViewLayer>().To<UnitViewMediator>().To<NewUnitBehaviorMediator>();
            
            mediationBinder.Bind<BattleCurrencyPanelView>().To<BattleCurrencyPanelMediator>();

            injectionBinder.Bind<EntityHealthSetModelGeneratedSignal>().ToSingleton();
            injectionBinder.Bind<ProjectileEnteredStateSignal>().ToSingleton();
            injectionBinder.Bind<ProjectileExitedStateSignal>().ToSingleton();
            // UpdateWalkableNodesCommand is reachable three ways: after the entity set loads,
            // through UpdateWalkableNodesSignal, and inside the LoadBattleSignal chain.
            commandBinder.Bind<EntitySetModelLoadedSignal>().To<UpdateWalkableNodesCommand>();
            commandBinder.Bind<SpawnProjectileSignal>().To<SpawnProjectileCommand>();
            injectionBinder.Bind<ProjectilesUpdatedSignal>().ToSingleton();
            mediationBinder.Bind<ProjectileSetView>().To<ProjectileSetMediator>();
            commandBinder.Bind<DamageEntitySignal>().To<DamageEntityCommand>().Pooled();
            injectionBinder.Bind<EntityHealthChangedSignal>().ToSingleton();
            injectionBinder.Bind<EarnedLootAmountChangedSignal>().ToSingleton().CrossContext();
            // Every health change runs UpdateLootCommand, pooled because damage can change health
            // many times a frame.
            commandBinder.Bind<EntityHealthChangedSignal>().To<UpdateLootCommand>().Pooled();

            injectionBinder.Bind<EntityViewMovedSignal>().ToSingleton();
            mediationBinder.Bind<battlesite.HealthDialogSetView>().To<battlesite.HealthDialogSetMediator>();
            injectionBinder.Bind<EntityViewRepositionedSignal>().ToSingleton();
            mediationBinder.Bind<BuildingViewLayer>().To<BuildingMediator>().To<BaseWallMediator>().To<BuildingBattleMediator>();

            smartBinder.Bind<EntityCurrencyAnimationSignal>();
            injectionBinder.Bind<UpdateWalkableNodesSignal>().ToSingleton();
            commandBinder.Bind<UpdateWalkableNodesSignal>().To<UpdateWalkableNodesCommand>();
            // A destroyed entity awards experience, is cleaned up, then updates base damage and
            // stars before the battle and set models are updated. Unlike EndBattleSignal, this
            // chain does not run SaveSinglePlayerBattleSetModelCommand.
            commandBinder.Bind<EntityDestroyedSignal>().InSequence()
                .To<CalculateLevelToExperienceCommand>()
                .To<CleanupEntityCommand>()
                .To<UpdateBaseDamageCommand>()
                .To<UpdateBattleStarCountCommand>()
                .To<SaveBattleModelCommand>()
                .To<UpdateSinglePlayerBattleSetModelCommand>()
                .To<BattleSiteEntityDestroyedCommad>();

            // Losing application focus saves the single-player battle set model.
            commandBinder.Bind<ApplicationLostFocusSignal>().To<SaveSinglePlayerBattleSetModelCommand>();

            injectionBinder.Bind<DestroyedBuildingPercentageChangedSignal>().ToSingleton().CrossContext();

            injectionBinder.Bind<EntityStealthSetModel>().ToSingleton();
            injectionBinder.Bind<EntityStealthSetModelGeneratedSignal>().ToSingleton();
            injectionBinder.Bind<EntityVisibilityChangedSignal>().ToSingleton();
            commandBinder.Bind<ShowHiddenRevealableBuildingsSignal>().To<ShowHiddenRevealableBuildingsCommand>();

            commandBinder.Bind<DestroyedBuildingPercentageChangedSignal>().To<DestroyedBuildingPercentageChangedCommand>().Pooled();

            injectionBinder.Bind<WallSetModel>().ToSingleton();

            mediationBinder.Bind<BattleView>().To<BattleMediator>();
            mediationBinder.Bind<AlertSetView>().To<AlertSetMediator>();
            mediationBinder.Bind<SurrenderView>().To<SurrenderMediator>();
            mediationBinder.Bind<BattleUnitsView>().To<BattleUnitsMediator>();
            commandBinder.Bind<MakeUnitActiveSignal>().To<MakeUnitActiveCommand>();
            commandBinder.Bind<ExecuteBattleSiteStateTransitionSignal>().To<ExecuteBattleSiteStateTransitionCommand>();
            commandBinder.Bind<EndBattleSearchSignal>().To<EndBattleSearchCommand>();

            mediationBinder.Bind<SinglePlayerBattleView>().To<SinglePlayerBattleMediator>();
            mediationBinder.Bind<BattleEndView>().To<BattleEndMediator>();
            mediationBinder.Bind<SinglePlayerBattleEndView>().To<SinglePlayerBattleEndMediator>();

            // The signal is shared cross-context, so a dispatch from another context reaches this
            // binding and runs LoadSinglePlayerBattleCommand.
            injectionBinder.Bind<PrepareBattleSignal>().ToSingleton().CrossContext();
            commandBinder.Bind<PrepareBattleSignal>().InSequence()
                .To<LoadSinglePlayerBattleCommand>();

            smartBinder.Bind<CreateAttackLogSignal>();

            smartBinder.Bind<BattleCameraController>();

            smartBinder.Bind<BattleLoadedSignal>();
            commandBinder.Bind<BattleLoadedSignal>().To<BattleLoadedCommand>();
            // Loads in this order: entities, loot, generated health and stealth models, walkable
            // nodes, the entity mask border, building behaviors, then FinishLoadBattleCommand.
            commandBinder.Bind<LoadBattleSignal>().InSequence()
                .To<LoadEntitySetModelCommand>()
                .To<LoadEntityLootSetModelCommand>()
                .To<GenerateEntityHealthSetModelCommand>()
                .To<GenerateEntityStealthSetModelCommand>()
                .To<UpdateWalkableNodesCommand>()
                .To<CalculateEntityMaskBorderCommand>()
                .To<LoadBuildingBehaviorsCommand>()
                .To<FinishLoadBattleCommand>();

            injectionBinder.Bind<SiteStartedSignal>().ToSingleton();
            // The battle, map, camera, entity, health, border and path seeker models are
            // initialized in sequence before StartSinglePlayerBattleSiteCommand runs. Once drops
            // the binding after the first dispatch.
            commandBinder.Bind<StartSignal>().InSequence()
                .To<InitializeSinglePlayerBattleModelCommand>()
                .To<InitializeMapModelCommand>()
                .To<InitializeCameraModelCommand>()
                .To<InitializeEntitySetModelCommand>()
                .To<InitializeEntityHealthSetModelCommand>()
                .To<InitializeEntityBorderModelCommand>()
                .To<InitializePathSeekerModelCommand>()
                .To<StartSinglePlayerBattleSiteCommand>().Once();
        }

        public override void OnRemove()
        {
            // Bindings are removed before base.OnRemove tears down the context.
            unmapBindings();
            base.OnRemove();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each binding marked CrossContext in mapBindings is removed here from the shared
        /// cross-context binder; otherwise another context could still resolve this battle's models
        /// and signals. smartBinder's bindings go last.
        /// </summary>
        protected void unmapBindings()
        {
            injectionBinder.CrossContextBinder.Unbind<EntitySetModel>();
            injectionBinder.CrossContextBinder.Unbind<AttackService>();
            injectionBinder.CrossContextBinder.Unbind<EntityHealthSetModel>();
            injectionBinder.CrossContextBinder.Unbind<EntityLootSetModel>();
            injectionBinder.CrossContextBinder.Unbind<EntityLootService>();
            injectionBinder.CrossContextBinder.Unbind<BattleSiteStateModel>();
            injectionBinder.CrossContextBinder.Unbind<BattleSiteEnteredStateSignal>();
            injectionBinder.CrossContextBinder.Unbind<DestroyedBuildingPercentageChangedSignal>();
            injectionBinder.CrossContextBinder.Unbind<BattleStarCountChangedSignal>();
            injectionBinder.CrossContextBinder.Unbind<EarnedLootAmountChangedSignal>();
            injectionBinder.CrossContextBinder.Unbind<PrepareBattleSignal>();
            smartBinder.UnbindAll();
        }
        #endregion
    }
    #endregion

    #region SinglePlayerBattleSiteContextView
    public class SinglePlayerBattleSiteContextView : ContextView
    {
        public Camera camera;

        public SinglePlayerBattleSiteContextView()
        {
        }

        private void Start()
        {
            // Unity calls Start once on an enabled component, which is when the context and all
            // its bindings are built.
            context = new SinglePlayerBattleSiteContext(this);
        }
    }
    #endregion
}
