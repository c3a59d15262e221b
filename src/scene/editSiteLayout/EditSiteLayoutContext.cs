/*
 * Sets up the dependency injection for the layout-editing scene, building on SignalContext.
 * mapBindings first binds shared services and, when the context view is a GameObject, hands the
 * scene's UI object to the main context's UIControllerNew. It then binds models, serializers,
 * signals, view-to-mediator pairs and signal-to-command chains. It finishes with a StartSignal
 * sequence that initializes the models and loads the scene once. Many bindings go through
 * smartBinder so that OnRemove can drop them together with UnbindAll, after the entity and
 * collector controllers have removed their own bindings. PostLaunch then creates four controllers
 * once all bindings exist.
 */
using entity.controller;
using jalnemex.core;
using jalnemex.core.extensions;
using jalnemex.strategy;
using jalnemex.strategy.animation;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.ai;
using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.buildings;
using jalnemex.strategy.context;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.entity.newEntity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.entity.tumbstone;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.editDefaultLayout;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using UnityEngine;
using scene.editSiteLayout.controller;

namespace jalnemex.strategy.scene.editSiteLayout
{

	public class EditSiteLayoutContext : SignalContext
	{
		/// <summary>
		/// A SingletonCrossContextBinder that wraps injectionBinder. It is created in mapBindings,
		/// so it is null before mapping runs. The bindings made through it are the ones that
		/// unmapBindings releases with UnbindAll.
		/// </summary>
		protected SingletonCrossContextBinder smartBinder;

		public EditSiteLayoutContext(MonoBehaviour contextView) : base (contextView)
		{

		}

		protected override void mapBindings()
		{
			// The base bindings are made first, and every binding below is added on top of them.
			base.mapBindings();

			smartBinder = new SingletonCrossContextBinder (injectionBinder);

			// The CSV parser singleton is bound here only when this context was the first one
			// started.
			if (Context.firstContext == this)
			{
				injectionBinder.Bind<CSVFileParserService>().ToSingleton();
			}

			// The resource path is bound under a name, so only injection points that ask for
			// ResourceType.ResourceDescriptions receive this string.
			injectionBinder.Bind<string>().To ("data/singlePlayerBattleSite/ResourceDescriptions").ToName ((ResourceType.ResourceDescriptions));

			injectionBinder.Bind<ResourceLoaderService>().ToSingleton ();

			// contextView is the context view's GameObject; without one the UI wiring below is
			// skipped.
			var contextGameObject = contextView as GameObject;

			if (contextGameObject != null)
			{
				// Requires a descendant named UI under the context view. The result's gameObject
				// is read directly, with no null check.
				var ui = contextGameObject.transform.FindInHeirarchy ("UI",true).gameObject;

				// Requires the first context to be a MainContext. The UIControllerNew instance
				// taken from its injector is pointed at this scene's UI object.
				var mainContext = Context.firstContext as MainContext;
				var uiController = mainContext.injectionBinder.GetInstance (typeof(UIControllerNew)) as UIControllerNew;
				uiController.ContextView = ui;

				// Also exposes the UI object to this scene's injections under the name UI.
				smartBinder.Bind<GameObject> ().To (ui).ToName ("UI");
			}

			#region Mediators

			mediationBinder.Bind<LayoutEditView>().To<LayoutEditMediator>();
			// Several mediators are chained onto one view type, so a BuildingViewLayer is mediated
			// by all eight of them.
			mediationBinder.Bind<BuildingViewLayer>().To<BuildingMediator>().To<BuildingHomesiteMediator>().To<homesite.StorageSetMediator>().To<homesite.WallSetMediator>().To<CollectorSetMediator>().To<BuildersDocksSetMediator>().To<ArmyCampSetMediator>().To<LaboratorySetMediator>();

			#endregion

			#region Models

			// The serializers and deserializers are singletons, so all injections within this
			// context share one instance of each.
			injectionBinder.Bind<ISerializer<EntityMutableModel,string[]>>().To<EntityMutableModelSerializer>().ToSingleton ();
			injectionBinder.Bind<EntityMutableSetModelSerializer>().ToSingleton ();
			injectionBinder.Bind<IDeserializer<EntityLootMutableModel,string[]>>().To<EntityLootMutableModelDeserializer>().ToSingleton ();
			injectionBinder.Bind<EntityLootMutableSetModelDeserializer>().ToSingleton ();
			injectionBinder.Bind<EntityLootSetModelDeserializer>().ToSingleton ();
			injectionBinder.Bind<MapModelDeserializer>().ToSingleton ();
			injectionBinder.Bind<CameraModelDeserializer>().ToSingleton ();
			injectionBinder.Bind<DefaultCameraModelDeserializer>().ToSingleton ();
			injectionBinder.Bind<EntityBorderModelDeserializer>().ToSingleton ();


			injectionBinder.Bind<MapService>().ToSingleton();
			smartBinder.Bind<EntityService>();
			smartBinder.Bind<EntityLootService>();
			injectionBinder.Bind<EntityStealthService>().ToSingleton();

			// The scene's own map, as the single-player battle site binds it: the shared one holds
			// the home base's entities.
			injectionBinder.Bind<MapModel>().ToSingleton();
			injectionBinder.Bind<EntityBorderModel>().ToSingleton();
			smartBinder.Bind<EntitySetModel>();
			smartBinder.Bind<jalnemex.strategy.entity.loot.EntityLootSetModel>();

			#endregion

			#region Commands

			// Saving the entity set model is done by a command that runs whenever
			// SaveEntitySetModelSignal is dispatched.
			commandBinder.Bind<SaveEntitySetModelSignal>().To<SaveEntitySetModelCommand>();

			#endregion

			#region Site

			mediationBinder.Bind<SiteView>().To<SiteMediator>();
			mediationBinder.Bind<MapView>().To<map.MapMediator>();

			injectionBinder.Bind<BattleSiteStartedSignal>().ToSingleton();
			injectionBinder.Bind<MapInitializedSignal>().ToSingleton();
			injectionBinder.Bind<EntityBorderChangedSignal>().ToSingleton();
			// The touch commands are pooled, so their instances are reused across dispatches.
			// Because of that they must not rely on fields keeping values between runs. Move and
			// end use the default-layout editor's commands.
			commandBinder.Bind<BeginBaseTouchSignal>().To<BeginHomeSiteTouchCommand>().Pooled();
			commandBinder.Bind<MoveBaseTouchSignal>().To<editDefaultLayout.MoveEditDefaultLayoutTouchCommand>().Pooled();
			commandBinder.Bind<EndBaseTouchSignal>().To<editDefaultLayout.EndEditDefaultLayoutTouchCommand>().Pooled();
			injectionBinder.Bind<SecondPassedSignal> ().ToSingleton ();


			#endregion

			#region Placement/Defender
			injectionBinder.Bind<MapTileTouchBegunSignal>().ToSingleton();
			commandBinder.Bind<BeginMapTileTouchSignal>().To<BeginMapTileTouchCommand>();
			injectionBinder.Bind<MapTileTouchEndedSignal>().ToSingleton();
			commandBinder.Bind<EndMapTileTouchSignal>().To<EndMapTileTouchCommand>();
			commandBinder.Bind<BeginMapEntityTouchSignal>().To<BeginMapEntityTouchCommand>();
			// This signal is bound as an injectable instance and also triggers the command below,
			// so dispatching it applies the selected entity's reposition.
			smartBinder.Bind<ApplySelectedEntityViewRepositionSignal>();
			commandBinder.Bind<ApplySelectedEntityViewRepositionSignal>().To<jalnemex.strategy.scene.editDefaultLayout.EditDefaultLayoutApplyEntityViewRepositionCommand>();
			commandBinder.Bind<EntityEnteredStateSignal>();
			injectionBinder.Bind<EntityExitedStateSignal>().ToSingleton();
			injectionBinder.Bind<NormalizedStorageAmountChangedSignal>().ToSingleton();
			commandBinder.Bind<EntityEnteredStateSignal>().To<EntityEnteredStateCommand>();
			commandBinder.Bind<RepositionSelectedEntityViewSignal>().To<RepositionSelectedEntityViewCommand>();
			commandBinder.Bind<RepositionSelectedEntityViewsSignal>().To<RepositionSelectedEntityViewsCommand>();
			commandBinder.Bind<MoveSelectedEntitySignal>().To<MoveSelectedEntityCommand>();
			injectionBinder.Bind<EntityRepositionAppliedSignal>().ToSingleton();
			injectionBinder.Bind<RemoveAllTumbstonesSignal>().ToSingleton();
			injectionBinder.Bind<StartEntityConstructionSignal>().ToSingleton();
			// After a reposition is applied, walkable nodes are recomputed and then the entity
			// mask border. The multi-entity signal at the end of this region uses the same pair.
			commandBinder.Bind<EntityRepositionAppliedSignal>().To<UpdateWalkableNodesCommand>().To<CalculateEntityMaskBorderCommand>();
			smartBinder.Bind<ApplySelectedEntityViewsRepositionSignal>();
			commandBinder.Bind<ApplySelectedEntityViewsRepositionSignal>().To<ApplySelectedEntityViewsRepositionCommand>();
			injectionBinder.Bind<EntitiesRepositionAppliedSignal>().ToSingleton();
            commandBinder.Bind<EntitiesRepositionAppliedSignal>().To<UpdateWalkableNodesCommand>().To<CalculateEntityMaskBorderCommand>();
			#endregion

			#region Battle Site

			smartBinder.Bind<BattleSiteStateModel>();
			// Battle site state transitions are executed by a command, while the state model and
			// the state signals are bound through smartBinder.
			commandBinder.Bind<ExecuteBattleSiteStateTransitionSignal>().To<ExecuteBattleSiteStateTransitionCommand>();
			smartBinder.Bind<BattleSiteEnteredStateSignal>();
			smartBinder.Bind<BattleStarCountChangedSignal>();

			#endregion

			#region Camera

			injectionBinder.Bind<CameraRepositionedSignal>().ToSingleton();
			injectionBinder.Bind<CameraRepositionEndSignal>().ToSingleton();
			// Camera reposition and pinch requests run as commands. The repositioned and
			// reposition-end signals are singletons that views can listen to.
			commandBinder.Bind<RepositionCameraSignal>().To<RepositionCameraCommand>();
			commandBinder.Bind<PinchCameraSignal>().To<PinchCameraCommand>();

			#endregion

			#region Services

			smartBinder.Bind<BuildingService>();
			smartBinder.Bind<IAttackService>().To<AttackService>();
			smartBinder.Bind<GameBehaviorService>();
			smartBinder.Bind<GameEntityService>();
			smartBinder.Bind<WallSetModel>();

			#endregion

			#region User Interface

			mediationBinder.Bind<CurrencyPanelView>().To<CurrencyPanelMediator>();

			#endregion

			
			#region Animation

			smartBinder.Bind<EarnedLootAmountChangedSignal>();
			smartBinder.Bind<CollectorController>();
			smartBinder.Bind<StoreCurrencySignal>();
			smartBinder.Bind<CollectorOffloadedSignal>();
			smartBinder.Bind<OffloadCollectorSignal>();
			smartBinder.Bind<OffloadSelectedCollectorSignal>();
			injectionBinder.Bind<EntityViewRepositionedSignal>().ToSingleton();
			injectionBinder.Bind<EntityViewMovedSignal>().ToSingleton();
			injectionBinder.Bind<EntityViewsRepositionedSignal>().ToSingleton();
			smartBinder.Bind<DestroyedBuildingPercentageChangedSignal>();
			smartBinder.Bind<CurrencyParticleAnimationSignal>();
			injectionBinder.Bind<EntityStealthSetModel>().ToSingleton();
			injectionBinder.Bind<EntityStealthSetModelGeneratedSignal>().ToSingleton();
			injectionBinder.Bind<EntityVisibilityChangedSignal>().ToSingleton();
			commandBinder.Bind<ShowHiddenRevealableBuildingsSignal>().To<ShowHiddenRevealableBuildingsCommand> ();
			commandBinder.Bind<DestroyedBuildingPercentageChangedSignal>().To<battlesite.DestroyedBuildingPercentageChangedCommand>();
			smartBinder.Bind<PrepareBattleSignal> ();
			// Dispatching PrepareBattleSignal runs the single-player battle loading command. That
			// same command is also part of the start sequence below.
			commandBinder.Bind<PrepareBattleSignal>().InSequence().To<jalnemex.strategy.scene.singlePlayerBattleSite.LoadSinglePlayerBattleCommand>();
			// The loading steps run in sequence. Entities and their loot are loaded first. The
			// stealth model, walkable nodes and mask border are then derived from the loaded
			// entities. Building behaviours are loaded last.
			commandBinder.Bind<LoadBattleSignal>().InSequence().To<LoadEntitySetModelCommand>().To<LoadEntityLootSetModelCommand>().To<GenerateEntityStealthSetModelCommand>().To<UpdateWalkableNodesCommand> ().To<CalculateEntityMaskBorderCommand>().To<ai.LoadBuildingBehaviorsCommand>();

			#endregion

			// Connects the placement canvas view to EditLayoutEntityPlacementCanvasMediator, whose
			// signals are bound to commands in the lines just below.
			mediationBinder.Bind<EditLayoutEntityPlacementCanvasView>().To<EditLayoutEntityPlacementCanvasMediator>();
			mediationBinder.Bind<EntityRepositionView>().To<editDefaultLayout.EditDefaultLayoutEntityRepositionMediator>();
			injectionBinder.Bind<ConfirmSelectedEntityPurchaseSignal>().ToSingleton();
			injectionBinder.Bind<CancelEntityPurchaseSignal>().ToSingleton();
			commandBinder.Bind<editDefaultLayout.SaveLayoutSignal>().To<SaveLayoutCommand>();
			// Receives the currency amounts that the placement canvas mediator dispatches for the
			// selected entity.
			commandBinder.Bind<SelectedEntityLootAmountChangedSignal>().To<SelectedEntityLootAmountChangedCommand>();
			injectionBinder.Bind <EntityLevelChangedSignal>().ToSingleton();
			// The canvas level buttons dispatch these two signals. Each one carries the selected
			// entity id into its command.
			commandBinder.Bind <DowngradeEntitySignal>().To <DowngradeEntityCommand>();
			commandBinder.Bind <UpgradeEntitySignal> ().To <UpgradeEntityCommand>();
			smartBinder.Bind <BeginEntityPurchaseSignal> ();
			smartBinder.Bind <EntityPurchaseCanceledSignal> ();
			// Confirming a placement uses the default-layout editor's command. A confirmed
			// purchase then leads into placing another wall.
			commandBinder.Bind <ConfirmSelectedEntityPurchaseSignal>().To <editDefaultLayout.ConfirmDefaultEntityPlacementCommand>();
			commandBinder.Bind <CancelEntityPurchaseSignal>().To <CancelEntityPurchaseCommand>();
			commandBinder.Bind <EntityPurchaseConfirmedSignal>().To <editDefaultLayout.EditDefaultLayoutPlaceAnotherWallCommand>();
			// When a purchase is cancelled, the wall streak is cleared first and the mask border
			// is recalculated afterwards.
			commandBinder.Bind <EntityPurchaseCanceledSignal> ().To <ClearWallStreakCommand>().To <CalculateEntityMaskBorderCommand>();
			smartBinder.Bind <EntityController>();
			smartBinder.Bind <HealthController>();
			smartBinder.Bind<StorageController>();
			smartBinder.Bind <UIController>();
			injectionBinder.Bind<EntityViewRemovedSignal> ().ToSingleton();
			injectionBinder.Bind<EntityRemovedSignal>().ToSingleton();
			smartBinder.Bind<RemoveEntitySignal>();
			// Removing an entity recomputes the walkable nodes. Unlike a reposition, it does not
			// recalculate the mask border.
			commandBinder.Bind<EntityRemovedSignal>().To<pathfinding.UpdateWalkableNodesCommand> ();
			smartBinder.Bind <DiscardEntityModelBuffersSignal>();
			commandBinder.Bind <DiscardEntityModelBuffersSignal>().To <DiscardEntityModelBuffersCommand>();
			smartBinder.Bind <FlushModelBufferSignal>();
			commandBinder.Bind <FlushModelBufferSignal>().To <FlushModelBufferCommand>();
			smartBinder.Bind<ObstacleSetModel>();
			smartBinder.Bind <EntityHealthService>();
			smartBinder.Bind <EntityHealthSetModel>();
			smartBinder.Bind <EntityUpgradeService>();
			smartBinder.Bind <EntityUpgradeCanceledSignal>();
			smartBinder.Bind <EntityBeganUpgradingSignal>();
			smartBinder.Bind <WallDeselectedSignal>();
			smartBinder.Bind<BuildingViewController>();
			smartBinder.Bind <NewEntityModel>();
			injectionBinder.Bind <NewEntityModelDeserializer>().ToSingleton();
			smartBinder.Bind <RemoveNewEntitySignal>();
			commandBinder.Bind <RemoveNewEntitySignal>().To <RemoveNewEntityCommand>();
			smartBinder.Bind <NewEntitiesUpdatedSignal>();
			smartBinder.Bind <SaveNewEntityModelSignal>();
			commandBinder.Bind <SaveNewEntityModelSignal>().To <SaveNewEntityModelCommand>();
			smartBinder.Bind <ObstacleRemovedSignal>();
			smartBinder.Bind <RemoveObstacleSignal>();
			injectionBinder.Bind<ObstacleRemovalCanceledSignal>().ToSingleton();
			smartBinder.Bind <EntityCurrencyAnimationSignal>();
			smartBinder.Bind <DeselectSelectedEntitySignal> ();
			smartBinder.Bind <jalnemex.strategy.entity.AddEntitySignal> ();
			smartBinder.Bind <EntitySelectedSignal>();
			smartBinder.Bind <SelectEntitySignal>();
			smartBinder.Bind <EntityConstructedSignal>();
			smartBinder.Bind <StartPendingEntityWorkSignal>();
			smartBinder.Bind <EntityCountService>();
			smartBinder.Bind <UnitCountUpdatedSignal>();
			injectionBinder.Bind <EntityViewAddedSignal>().ToSingleton();
			injectionBinder.Bind <EntityAddedSignal>().ToSingleton();
			smartBinder.Bind <RefreshEntityMenuSignal>();
			smartBinder.Bind <DeselectEntitySignal>();
			smartBinder.Bind <EntityDeselectedSignal>();
			smartBinder.Bind <EntitiesSelectedSignal>();
			smartBinder.Bind <EntitiesRotatedSignal>();
			smartBinder.Bind <DeselectSelectedEntitiesSignal>();
			smartBinder.Bind <DeselectEntitiesSignal>();
			smartBinder.Bind <EntitiesDeselectedSignal>();
			injectionBinder.Bind <RemoveEntityFromBuildersDockSignal> ().ToSingleton ();
			injectionBinder.Bind <SaveStorageSetModelSignal> ().ToSingleton ();
			injectionBinder.Bind <UnlockArmyEntitiesSignal> ().ToSingleton ();
			injectionBinder.Bind <SiteStartedSignal>().ToSingleton();

            // The start sequence runs in the listed order and ends by finishing the load of the
            // edit-site scene. Once removes the binding after the first dispatch, so a second
            // StartSignal does not run it again.
            commandBinder.Bind<StartSignal>()
                .InSequence()
                .To<InitializeNewEntityModelCommand>()
                .To<singlePlayerBattleSite.InitializeSinglePlayerBattleModelCommand>()
                .To<InitializeMapModelCommand>()
                .To<camera.InitializeCameraModelCommand>()
                .To<InitializeEntitySetModelCommand>()
                .To<InitializeEntityBorderModelCommand>()
                .To<InitializeBattleLogSetModelCommand>()
                .To<InitializeEntityHealthSetModelCommand>()
                .To<ai.LoadHomesiteBuildingBehaviorsCommand>()
                .To<editSiteLayout.controller.EditSiteLayoutStartCommand>()
				.To<jalnemex.strategy.scene.singlePlayerBattleSite.LoadSinglePlayerBattleCommand>()
				.To<global::scene.editSiteLayout.controller.FinishLoadingEditSiteLayoutCommand>()
                .Once();

        }

        /// <summary>
        /// The bindings are released before base.OnRemove, while the injection binder is still
        /// usable.
        /// </summary>
        public override void OnRemove()
		{
			unmapBindings();
			base.OnRemove();
		}

		/// <summary>
		/// The null-conditional casts skip a controller whose binding value is not an instance of
		/// that type. Controllers remove their own bindings before smartBinder unbinds everything
		/// that was bound through it.
		/// </summary>
		protected void unmapBindings()
		{
			(injectionBinder.GetBinding<EntityController>().value as EntityController)?.RemoveBindings();
			(injectionBinder.GetBinding<CollectorController>().value as CollectorController)?.RemoveBindings();
			smartBinder.UnbindAll ();
		}

		public override void PostLaunch()
		{
			// The base launch runs first. The four controllers are then created through the
			// injector, so their dependencies are injected from the bindings above.
			base.PostLaunch();
			injectionBinder.Instantiate<EntityController>();
			injectionBinder.Instantiate<HealthController>();
			injectionBinder.Instantiate<StorageController>();
			injectionBinder.Instantiate<UIController>();
		}
	}
}
