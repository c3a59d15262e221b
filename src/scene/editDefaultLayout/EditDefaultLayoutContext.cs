/*
 * Sets up dependency injection for the scene that edits a default base layout, built on a
 * StrangeIoC signal context. mapBindings binds serializers, models, services, signals, commands
 * and view mediators, and reuses the player's EntitySetModel and the main context's
 * UIControllerNew instead of creating its own. Many bindings are marked CrossContext, and OnRemove
 * later unbinds each of those plus everything registered through smartBinder, so both places must
 * be kept in step when a binding is added. PostLaunch creates the entity, storage and UI
 * controllers after launch, and StartSignal's command sequence fills the map, camera and entity
 * models in a fixed order.
 */
using System.Runtime.CompilerServices;
using jalnemex.core.context;
using jalnemex.core.extensions;
using jalnemex.strategy.animation;
using jalnemex.strategy.ai;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.buildings;
using jalnemex.strategy.context;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.newEntity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.trainingCenter;
using jalnemex.strategy.entity.tumbstone;
using jalnemex.strategy.entity.trainingCenter.controller;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.pathfinding.controller;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.context.impl;
using UnityEngine;
using Object = UnityEngine.Object;
using strange.extensions.injector.api;
using scene.editDefaultLayout.controller;

namespace jalnemex.strategy.scene.editDefaultLayout
{
	/// <summary>
	/// Context for the default-layout editing scene; mapBindings reads the UIControllerNew and the
	/// player JalnemexContext from the first context read as a MainContext, so it expects that
	/// context to be one.
	/// </summary>
	public class EditDefaultLayoutContext : SignalContext
	{
		/// <summary>
		/// Wraps injectionBinder; it is built in mapBindings, and every binding made through it is
		/// released together by UnbindAll in unmapBindings.
		/// </summary>
		protected SingletonCrossContextBinder smartBinder;

		public EditDefaultLayoutContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		/// <summary>
		/// Base bindings come first so injectionBinder, commandBinder and mediationBinder are set
		/// up before this scene's bindings are added; any type bound here with CrossContext also
		/// has to be unbound in unmapBindings.
		/// </summary>
		protected override void mapBindings()
		{
			base.mapBindings();

			smartBinder = new SingletonCrossContextBinder (injectionBinder);

			// The CSV parser service is bound locally only when this context is itself the first
			// context created.
			if (firstContext == this) {
				injectionBinder.Bind<CSVFileParserService> ().ToSingleton ();
			} 

			// inject UI gameobject
			GameObject view = contextView as GameObject;
			// contextView is read as a GameObject, and the child named "UI" is looked up beneath
			// its transform.
			GameObject ui = view.transform.FindInHeirarchy ("UI", true).gameObject;
			// Named binding: only injection points that ask for a GameObject under the name "UI"
			// receive this object.
			smartBinder.Bind<GameObject>().To (ui).ToName("UI");
			MainContext mainContext = firstContext as MainContext;
			// This UIControllerNew comes from the main context's injector, not this one, so the
			// instance is shared with that context; setting its ContextView re-targets it at this
			// scene's UI object.
			UIControllerNew uiControllerNew = mainContext.injectionBinder.GetInstance (typeof(UIControllerNew)) as UIControllerNew;
			uiControllerNew.ContextView = ui;

			// get access to player context's entity set model
			IInjectionBinding binding = mainContext.injectionBinder.GetBinding<JalnemexContext> (BindingType.Player);
			// The player context is a named binding (BindingType.Player) in the main context; its
			// value is read as a JalnemexContext so models can be taken from it further down.
			JalnemexContext playerJalnemexContext = binding.value as JalnemexContext;

			// server requst bindings
			injectionBinder.Bind<string> ().To ("data/homeSite/ResourceDescriptions").ToName (ResourceType.ResourceDescriptions);

			// Both commands are bound without InSequence, so the storage-model save does not wait
			// for a retained layout save to finish.
			commandBinder.Bind<SaveLayoutSignal> ().To<SaveLayoutCommand> ().To<SaveDefaultStorageModelsCommand> ();

			// The generic serializer interface is mapped to the Default implementation, so any
			// injection here asking for an entity serializer to string arrays receives the Default
			// variant.
			injectionBinder.Bind<ISerializer<EntityMutableModel, string[]>> ().To<EntityDefaultMutableModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<EntityMutableSetModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<CollectorMutableSetModelSerializer> ().ToSingleton ();
            
			// Same mapping for storage models: the Default storage serializer is what gets
			// injected for this interface.
			injectionBinder.Bind<ISerializer<StorageMutableModel, string[]>> ().To<StorageDefaultMutableModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<StorageMutableSetModelSerializer> ().ToSingleton ();
            
			injectionBinder.Bind<MapModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<CameraModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<DefaultCameraModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<EntityBorderModelDeserializer> ().ToSingleton ();

			// get entity count model
			EntitySetModel entitySetModel = playerJalnemexContext.Get<EntitySetModel> ();
			// Binding the player's existing EntitySetModel object by value means every injection
			// here, and in other contexts through CrossContext, receives that same instance, so
			// layout edits act on the player's set model.
			injectionBinder.Bind<EntitySetModel> ().To (entitySetModel).ToSingleton ().CrossContext ();

			// Bound through smartBinder, so UnbindAll in unmapBindings undoes it together with the
			// other smartBinder bindings.
			smartBinder.Bind<MapModel> ();
			injectionBinder.Bind<EntityBorderModel> ().ToSingleton ();

			injectionBinder.Bind<WallSetModel> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<ObstacleSetModel> ().ToSingleton ().CrossContext ();

			injectionBinder.Bind<MapService> ().ToSingleton ();
			injectionBinder.Bind<EntityService>().ToSingleton().CrossContext();

			// views
			injectionBinder.Bind<EditPlacementCoordView>();
			// EditPlacementCoordView is bound in the injector as well as the mediation binder, so
			// it can also be injected.
			mediationBinder.Bind<EditPlacementCoordView>().To<EditPlacementCoordMediator>();

			mediationBinder.Bind<EntityRepositionView>().To<EditDefaultLayoutEntityRepositionMediator>();
			mediationBinder.Bind<SiteView>().To<EditDefaultLayoutMediator>();
			mediationBinder.Bind<MapView>().To<MapMediator>();
			mediationBinder.Bind<HomeDialogView>().To<HomeDialogMediator>();
			mediationBinder.Bind<EntityPlacementCanvasView> ().To<EntityPlacementCanvasMediator> ();
			mediationBinder.Bind<EntityRangeCanvasView> ().To<EntityRangeCanvasMediator> ();
			// One view type gets several mediators; each of them is attached when a
			// BuildingViewLayer is registered.
			mediationBinder.Bind<BuildingViewLayer>().To<BuildingMediator>().To<BuildingHomesiteMediator>().To<StorageSetMediator>().To<WallSetMediator>().To<CollectorSetMediator>().To<BuildersDocksSetMediator>().To<ArmyCampSetMediator>().To<LaboratorySetMediator>();

			// map
			injectionBinder.Bind<MapInitializedSignal>().ToSingleton();
			injectionBinder.Bind<EntityBorderChangedSignal>().ToSingleton();	// for range circles
			// Pooled reuses command instances across touch events, which fire often; a pooled
			// command must not carry state from one run into the next.
			commandBinder.Bind<BeginBaseTouchSignal>().To<BeginHomeSiteTouchCommand>().Pooled();
			commandBinder.Bind<MoveBaseTouchSignal>().To<MoveEditDefaultLayoutTouchCommand>().Pooled();
			commandBinder.Bind<EndBaseTouchSignal>().To<EndEditDefaultLayoutTouchCommand>().Pooled();
			commandBinder.Bind<DownHomeSitePointerSignal>().To<DownHomeSitePointerCommand>();
			commandBinder.Bind<DragHomeSitePointerSignal>().To<DragEditDefaultLayoutPointerCommand>();
			commandBinder.Bind<UpHomeSitePointerSignal>().To<UpHomeSitePointerCommand>();
			// The tile-touch begun and ended signals are injectable singletons, while the Begin
			// and End map tile touch signals each trigger a command.
			injectionBinder.Bind<MapTileTouchBegunSignal> ().ToSingleton ();
			commandBinder.Bind<BeginMapTileTouchSignal> ().To<BeginMapTileTouchCommand> ();
			injectionBinder.Bind<MapTileTouchEndedSignal> ().ToSingleton ();
			commandBinder.Bind<EndMapTileTouchSignal> ().To<EndMapTileTouchCommand> ();
			commandBinder.Bind<BeginMapEntityTouchSignal>().To<BeginMapEntityTouchCommand>();
			injectionBinder.Bind<MapTileHighlightedSignal>().ToSingleton ();

			// entity purchase
			injectionBinder.Bind<BeginEntityPurchaseSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<EntityPurchaseCanceledSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<ConfirmSelectedEntityPurchaseSignal>().To<ConfirmDefaultEntityPlacementCommand>();
			commandBinder.Bind<CancelEntityPurchaseSignal>().To<CancelEntityPurchaseCommand>();
			// A confirmed placement is followed by the wall command, while a cancel clears the
			// wall streak and then recalculates the mask border.
			commandBinder.Bind<EntityPurchaseConfirmedSignal>().To<EditDefaultLayoutPlaceAnotherWallCommand>();
			commandBinder.Bind<EntityPurchaseCanceledSignal>().To<ClearWallStreakCommand>().To<CalculateEntityMaskBorderCommand>();

			// entity view
			injectionBinder.Bind<EntityViewRemovedSignal>().ToSingleton();
			injectionBinder.Bind<EntityRemovedSignal>().ToSingleton();
			injectionBinder.Bind<RemoveEntitySignal>().ToSingleton().CrossContext();

			// The signal is bound as a cross-context singleton before its command binding, so the
			// command binder reuses this instance and a dispatch from another context also runs
			// the command here.
			injectionBinder.Bind<ExecuteEntityStateTransitionSignal> ().ToSingleton ().CrossContext ();
			commandBinder.Bind<ExecuteEntityStateTransitionSignal> ().To<ExecuteEntityStateTransitionCommand> ();
			commandBinder.Bind<EntityEnteredStateSignal>();
			injectionBinder.Bind<EntityExitedStateSignal> ().ToSingleton ();
			commandBinder.Bind<EntityEnteredStateSignal> ().To<EntityEnteredStateCommand> ();

			// collectors
			injectionBinder.Bind<ProducedAmountChangedSignal>().ToSingleton().CrossContext();

			// storage
			injectionBinder.Bind<NormalizedStorageAmountChangedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<ExecuteStorageStateTransitionSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<ExecuteStorageStateTransitionSignal>().To<ExecuteStorageStateTransitionCommand>();
            
			injectionBinder.Bind<StorageEnteredStateSignal>().ToSingleton();
			injectionBinder.Bind<StorageExitedStateSignal>().ToSingleton();
			injectionBinder.Bind<StorageSetEnteredStateSignal>().ToSingleton();

			smartBinder.Bind<SpeedupEntityContractSignal>();
			smartBinder.Bind<SpeedupSmallestContractSignal>();

			// The speedup signals are bound through smartBinder so they are released on removal,
			// while their commands stay with commandBinder.
			commandBinder.Bind<SpeedupEntityContractSignal>().InSequence().To<SpeedupEntityContractCommand>();
			commandBinder.Bind<SpeedupSmallestContractSignal>().InSequence().To<SpeedupSmallestContractCommand>();

			//construction

			injectionBinder.Bind<ConstructEntitySignal>().ToSingleton().CrossContext();
			commandBinder.Bind<ConstructEntitySignal>().To<ConstructEntityCommand>();
            
			// transactions
			injectionBinder.Bind<DiscardEntityModelBuffersSignal>().ToSingleton().CrossContext();
			// The model-buffer signals are cross-context singletons, so a dispatch from any
			// context runs these commands in this one.
			commandBinder.Bind<DiscardEntityModelBuffersSignal>().To<DiscardEntityModelBuffersCommand>();

			injectionBinder.Bind<FlushEntityTypeModelBufferSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<FlushEntityTypeModelBufferSignal>().To<FlushEntityTypeModelBufferCommand>();

			injectionBinder.Bind<FlushModelBufferSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<FlushModelBufferSignal>().To<FlushModelBufferCommand>();

			// camera
			injectionBinder.Bind<CameraRepositionedSignal>().ToSingleton();
			// Camera reposition and pinch go through commands; the repositioned and reposition-end
			// signals are only singletons for listeners.
			injectionBinder.Bind<CameraRepositionEndSignal>().ToSingleton();
			commandBinder.Bind<RepositionCameraSignal>().To<RepositionCameraCommand>();
			commandBinder.Bind<PinchCameraSignal>().To<PinchCameraCommand>();

			// entity reposition signals
			injectionBinder.Bind<EntityViewRepositionedSignal>().ToSingleton();
			injectionBinder.Bind<EntityViewMovedSignal>().ToSingleton();
			commandBinder.Bind<RepositionSelectedEntityViewSignal>().To<RepositionSelectedEntityViewCommand>();

			injectionBinder.Bind<EntityRepositionAppliedSignal>().ToSingleton();
			// After a single entity moves, walkable nodes are recomputed and then the mask border;
			// the same pair is bound for group moves further down.
			commandBinder.Bind<EntityRepositionAppliedSignal> ().To<UpdateWalkableNodesCommand> ().To<CalculateEntityMaskBorderCommand> ();
			injectionBinder.Bind<ApplySelectedEntityViewRepositionSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<ApplySelectedEntityViewRepositionSignal>().To<EditDefaultLayoutApplyEntityViewRepositionCommand>();

			smartBinder.Bind<BuildingService> ();

			injectionBinder.Bind<ObstacleRemovedSignal> ().ToSingleton ().CrossContext ();

			// obstacle removal
			injectionBinder.Bind<RemoveObstacleSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<ExecuteSelectedObstacleActionInCurrentStateSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<ExecuteSelectedObstacleActionInCurrentStateSignal>().To<ExecuteSelectedObstacleActionInCurrentStateCommand>();
			injectionBinder.Bind<StartSelectedObstacleRemovalSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<StartSelectedObstacleRemovalSignal>().To<StartSelectedObstacleRemovalCommand>();
			injectionBinder.Bind<ConfirmSelectedObstacleRemovalPurchaseSignal>().ToSingleton().CrossContext();
			// InSequence runs the check first; if CheckConstructionPossibleCommand fails the
			// sequence, the confirm command does not run.
			commandBinder.Bind<ConfirmSelectedObstacleRemovalPurchaseSignal>().InSequence().
				To<CheckConstructionPossibleCommand>().To<ConfirmSelectedObstacleRemovalPurchaseCommand>();
			injectionBinder.Bind<CancelObstacleRemovalSignal>().ToSingleton().CrossContext();
			commandBinder.Bind<CancelObstacleRemovalSignal>().To<CancelSelectedObstacleRemovalCommand>();
			injectionBinder.Bind<ObstacleRemovalCanceledSignal>().ToSingleton();

			// special currency purchases
			injectionBinder.Bind<ConfirmSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<CancelSpecialCurrencyPurchaseSignal>().ToSingleton().CrossContext();
			// Only confirmation has a command here; the cancel signal is just shared across
			// contexts.
			commandBinder.Bind<ConfirmSpecialCurrencyPurchaseSignal>().To<ConfirmSpecialCurrencyPurchaseCommand>();
			injectionBinder.Bind<EntityConstructionPuchaseConfirmedSignal>().ToSingleton().CrossContext();

			// army coutn update
			injectionBinder.Bind<UnitCountUpdatedSignal>().ToSingleton();
            
			// upgrades
			injectionBinder.Bind<UpgradeEntitySignal> ().ToSingleton ();
			injectionBinder.Bind<CreateArmyUnitSignal> ().ToSingleton ();
			injectionBinder.Bind<CancelUpgradingEntitySignal> ().ToSingleton ();
			injectionBinder.Bind<CancelTroopTrainingSignal> ().ToSingleton ();

			// pathseeker
			commandBinder.Bind<InitializePathSeekerModelSignal> ().InSequence ().To<InitializePathSeekerModelCommand> ().To<UpdateWalkableNodesCommand> ();

			injectionBinder.Bind<EditDefaultLayoutStartedSignal>().ToSingleton();
			// Injected by EntityRangeCanvasMediator; this scene never dispatches it.
			injectionBinder.Bind<HomeSiteStartedSignal>().ToSingleton();
			injectionBinder.Bind<SiteStartedSignal>().ToSingleton();			// for trainingcenter model
            
			smartBinder.Bind<EntityHealthService> ();
			smartBinder.Bind<EntityHealthSetModel> ();

			smartBinder.Bind<WallDeselectedSignal> ();
			smartBinder.Bind<WallService> ();

			smartBinder.Bind<EntityUpgradeService> ();
			smartBinder.Bind<GameEntityService> ();

			smartBinder.Bind<EntityUpgradeCanceledSignal> ();
			smartBinder.Bind<EntityBeganUpgradingSignal> ();

			smartBinder.Bind<PathSeeker> ();

			injectionBinder.Bind<EntityStealthService>().ToSingleton().CrossContext();
			injectionBinder.Bind<EntityStealthSetModel>().ToSingleton().CrossContext();

			injectionBinder.Bind<BuildingViewController>().ToSingleton().CrossContext();

			// entity selection
			smartBinder.Bind<DeselectSelectedEntitySignal>();
			// Within this group, only deselection has a command; the other selection signals are
			// just injectable.
			commandBinder.Bind<DeselectSelectedEntitySignal>().To<DeselectSelectedEntityCommand>();
			smartBinder.Bind<AddEntitySignal>();
			smartBinder.Bind<EntitySelectedSignal>();
			smartBinder.Bind<SelectEntitySignal>();

			injectionBinder.Bind<EntityViewAddedSignal> ().ToSingleton ();
			injectionBinder.Bind<EntityAddedSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<EntityViewsRepositionedSignal> ().ToSingleton ().CrossContext ();

			// army unlocking NOTE: bound to entities in view
			injectionBinder.Bind<UnlockArmyEntitiesSignal>().ToSingleton();

			injectionBinder.Bind<RemoveEntityFromBuildersDockSignal> ().ToSingleton ();

			// health NOTE: bound to entity views in health mediator
			injectionBinder.Bind<HealthController> ().ToSingleton ();

			// UI
			injectionBinder.Bind<StorageController> ().ToSingleton ();
			injectionBinder.Bind<SaveStorageSetModelSignal> ().ToSingleton ();

			injectionBinder.Bind<EntityConstructedSignal> ().ToSingleton ();

			injectionBinder.Bind<SaveEntitySetModelSignal> ().ToSingleton ();
			injectionBinder.Bind<StartPendingEntityWorkSignal> ().ToSingleton ();
			injectionBinder.Bind<EntityCountService> ().ToSingleton ();

			injectionBinder.Bind<NewEntityModel> ().ToSingleton ();
			injectionBinder.Bind<NewEntitiesUpdatedSignal> ().ToSingleton ();
			injectionBinder.Bind<SaveNewEntityModelSignal> ().ToSingleton ();
            
			// ui controllers/mediators
			mediationBinder.Bind<LayoutEditView>().To<LayoutEditMediator>();
			// EntityController, StorageController and UIController are bound here and instantiated
			// in PostLaunch; StorageController also has a singleton binding earlier.
			smartBinder.Bind<EntityController> ();
			smartBinder.Bind<StorageController> ();
			smartBinder.Bind<UIController> ();
			smartBinder.Bind<RefreshEntityMenuSignal> ();

			smartBinder.Bind<DeselectEntitySignal>();
			smartBinder.Bind<EntityDeselectedSignal>();

			smartBinder.Bind<EntitiesSelectedSignal>();
			smartBinder.Bind<EntitiesRotatedSignal>();
			smartBinder.Bind<DeselectSelectedEntitiesSignal>();
			smartBinder.Bind<DeselectEntitiesSignal>();
			smartBinder.Bind<EntitiesDeselectedSignal>();

			injectionBinder.Bind<RemoveAllTumbstonesSignal>().ToSingleton();

			// collector controller
			smartBinder.Bind<CollectorController>();

			smartBinder.Bind<StoreCurrencySignal> ();
			smartBinder.Bind<EntityCurrencyAnimationSignal> ();
			smartBinder.Bind<CollectorOffloadedSignal> ();
			smartBinder.Bind<OffloadCollectorSignal> ();
			smartBinder.Bind<OffloadSelectedCollectorSignal> ();

			injectionBinder.Bind<StartEntityConstructionSignal> ().ToSingleton ();

			injectionBinder.Bind<EntitiesRepositionAppliedSignal> ().ToSingleton ();
			// Same follow-up as EntityRepositionAppliedSignal, for a reposition applied to several
			// entities at once.
			commandBinder.Bind<EntitiesRepositionAppliedSignal> ().To<UpdateWalkableNodesCommand> ().To<CalculateEntityMaskBorderCommand> ();

			// game timer
			injectionBinder.Bind<SecondPassedSignal> ().ToSingleton ();

			// Each start step waits for the one before it: CalculateEntityMaskBorderCommand comes
			// after the border and health models are initialized, and UpdateWalkableNodesCommand
			// runs last, after EditDefaultLayoutStartCommand; a failing step stops the rest.
			commandBinder.Bind<StartSignal>().InSequence().To<InitializeMapModelCommand>().To<InitializeCameraModelCommand>().To<InitializeEntitySetModelCommand>()
				.To<InitializeEntityBorderModelCommand>().To<InitializeEntityHealthSetModelCommand>().To<CalculateEntityMaskBorderCommand>()
				.To<InitializeTrainingCenterModelCommand>().To<EditDefaultLayoutStartCommand> ().To<UpdateWalkableNodesCommand>();
		}
        
		/// <summary>
		/// unmapBindings runs before base.OnRemove, so the shared bindings are already gone by the
		/// time the base removal finishes.
		/// </summary>
		public override void OnRemove()
		{
			// unbind other injections
			unmapBindings ();

			base.OnRemove();
		}

		/// <summary>
		/// CrossContext bindings are held in the shared cross-context binder, so they would outlast
		/// this scene unless removed here; this list covers each type bound with CrossContext in
		/// mapBindings.
		/// </summary>
		protected void unmapBindings()
		{
			injectionBinder.CrossContextBinder.Unbind<EntitySetModel>();
			injectionBinder.CrossContextBinder.Unbind<EntityService>();
			injectionBinder.CrossContextBinder.Unbind<WallSetModel>();
			injectionBinder.CrossContextBinder.Unbind<ObstacleSetModel>();

			injectionBinder.CrossContextBinder.Unbind<BeginEntityPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<EntityPurchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<EntityPurchaseCanceledSignal>();

			injectionBinder.CrossContextBinder.Unbind<RemoveEntitySignal>();

			injectionBinder.CrossContextBinder.Unbind<ExecuteEntityStateTransitionSignal>();

			injectionBinder.CrossContextBinder.Unbind<ProducedAmountChangedSignal>();

			injectionBinder.CrossContextBinder.Unbind<NormalizedStorageAmountChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<ExecuteStorageStateTransitionSignal>();

			injectionBinder.CrossContextBinder.Unbind<ConstructEntitySignal>();

			injectionBinder.CrossContextBinder.Unbind<DiscardEntityModelBuffersSignal>();
			injectionBinder.CrossContextBinder.Unbind<FlushEntityTypeModelBufferSignal>();
			injectionBinder.CrossContextBinder.Unbind<FlushModelBufferSignal>();

			injectionBinder.CrossContextBinder.Unbind<ApplySelectedEntityViewRepositionSignal>();

			injectionBinder.CrossContextBinder.Unbind<ObstacleRemovedSignal>();
			injectionBinder.CrossContextBinder.Unbind<RemoveObstacleSignal>();
			injectionBinder.CrossContextBinder.Unbind<ExecuteSelectedObstacleActionInCurrentStateSignal>();
			injectionBinder.CrossContextBinder.Unbind<StartSelectedObstacleRemovalSignal>();
			injectionBinder.CrossContextBinder.Unbind<ConfirmSelectedObstacleRemovalPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<CancelObstacleRemovalSignal>();

			injectionBinder.CrossContextBinder.Unbind<ConfirmSpecialCurrencyPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<CancelSpecialCurrencyPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<EntityConstructionPuchaseConfirmedSignal>();

			injectionBinder.CrossContextBinder.Unbind<EntityStealthService>();
			injectionBinder.CrossContextBinder.Unbind<EntityStealthSetModel>();
			injectionBinder.CrossContextBinder.Unbind<BuildingViewController>();
			injectionBinder.CrossContextBinder.Unbind<EntityAddedSignal>();
			injectionBinder.CrossContextBinder.Unbind<EntityViewsRepositionedSignal>();

			(injectionBinder.GetBinding<EntityController>().value as EntityController)?.RemoveBindings();
			(injectionBinder.GetBinding<CollectorController>().value as CollectorController)?.RemoveBindings();

			// The controllers' RemoveBindings calls come before UnbindAll, while their bindings
			// can still be looked up; UnbindAll then releases those controllers, the named UI
			// object and every other smartBinder binding.
			smartBinder.UnbindAll ();
		}

		/// <summary>
		/// Runs after the base launch; each controller is created through injectionBinder so its
		/// dependencies are injected.
		/// </summary>
		public override void PostLaunch()
		{
			base.PostLaunch();

			// must start controller before model is deserialized
			injectionBinder.Instantiate<EntityController>();
			injectionBinder.Instantiate<StorageController>();
			injectionBinder.Instantiate<UIController>();
		}
	}
}
