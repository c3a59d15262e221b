/*
 * Builds the home site scene's dependency-injection wiring on StrangeIoC. mapBindings registers
 * models, services and signals, ties signals to commands or ordered command sequences, and pairs
 * views with mediators. From the first context, cast to MainContext, it takes two things: the UI
 * controller, which it points at this scene's UI root, and a player context whose EntitySetModel
 * instance is shared into this scene. Bindings marked CrossContext or made through smartBinder
 * stay reachable until OnRemove calls unmapBindings, which unbinds them, lets several controllers
 * drop their own bindings and clears smartBinder. PostLaunch then creates the scene's controllers.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using jalnemex.core.extensions;
using UnityEngine;
using scene.homeSite.view;
using jalnemex.strategy.scene.site;

namespace jalnemex.strategy.scene.homesite
{
	/// <summary>
	/// A type bound with CrossContext in mapBindings stays resolvable from other contexts until
	/// unmapBindings unbinds it. A shared binding added in one method therefore has its removal in
	/// the other.
	/// </summary>
	public class HomeSiteContext : SignalContext
	{
		/// <summary>
		/// Wraps this context's injectionBinder and is created at the start of mapBindings. The
		/// bindings made through it are released together by a single UnbindAll call at the end of
		/// unmapBindings. The CrossContext bindings made straight on injectionBinder are instead
		/// unbound one type at a time. The field stays null until mapBindings has run.
		/// </summary>
		protected jalnemex.strategy.context.SingletonCrossContextBinder smartBinder;

		/// <summary>
		/// Only forwards the view to the base context; the bindings are made in mapBindings, not
		/// here.
		/// </summary>
		public HomeSiteContext (MonoBehaviour contextView) : base(contextView) {

		}

		/// <summary>
		/// Makes the scene's bindings in one pass, and order matters in places. The base bindings
		/// come first, and smartBinder is created before its first use. The main context's objects
		/// are read before the shared EntitySetModel is bound. The LoadingModel check near the end
		/// can return early and leave the later bindings unmade.
		/// </summary>
		protected override void mapBindings()
		{
			// Runs the base context's mappings first, so the binders used below and the base
			// context's own bindings exist before anything here depends on them.
			base.mapBindings ();
			// Created before any smartBinder call below; it binds through this context's
			// injectionBinder.
			smartBinder = new jalnemex.strategy.context.SingletonCrossContextBinder(injectionBinder);

			// CSVFileParserService is bound here only when this context is itself the first
			// context created. In any other case this method binds no CSVFileParserService.
			if (Context.firstContext == this) {
				injectionBinder.Bind<CSVFileParserService> ().ToSingleton ();
			}

			// Null when the context view is not a GameObject. In that case the UI root lookup and
			// the UI controller hand-off below are skipped, and nothing is bound under the name
			// UI.
			var contextMonoBehavior = contextView as GameObject;
			// The first context read as a MainContext. It supplies the UI controller inside the
			// block below and the player context binding after it.
			var mainContext = Context.firstContext as jalnemex.strategy.scene.main.MainContext;

			if (contextMonoBehavior != null) {
				// Finds the transform named UI under the context view through the FindInHeirarchy
				// extension and takes its GameObject. That object becomes this scene's UI root.
				GameObject uiRoot = contextMonoBehavior.transform.FindInHeirarchy("UI", true).gameObject;
				// Bound by name, so only injection points that ask for a GameObject under the name
				// UI receive it. The same root is handed to the main context's UI controller next.
				smartBinder.Bind<GameObject>().To(uiRoot).ToName("UI");
				// The UI controller is resolved from the main context's injector rather than this
				// one. Setting its ContextView points that controller at this scene's UI root.
				var uiController = mainContext.injectionBinder.GetInstance(typeof(jalnemex.strategy.scene.userInterface.UIControllerNew)) as jalnemex.strategy.scene.userInterface.UIControllerNew;
				uiController.ContextView = uiRoot;
			}

			// Reads the main context's binding named BindingType.Player and takes its value as a
			// JalnemexContext. This player context is the source of the EntitySetModel instance
			// bound further down.
			var contextBinding = mainContext.injectionBinder.GetBinding<jalnemex.core.context.JalnemexContext>(jalnemex.core.context.BindingType.Player);
			var crossContext = contextBinding.value as jalnemex.core.context.JalnemexContext;
		

			// Binds a resource path string under the ResourceDescriptions name. Anything injecting
			// a string under that name gets this path, and a string requested under another name
			// does not.
			injectionBinder.Bind<string> ().To ("data/homeSite/ResourceDescriptions").ToName (jalnemex.strategy.strings.ResourceType.ResourceDescriptions);

			// The entity, collector and storage models each get an ISerializer binding to a
			// concrete serializer over string arrays. The matching set-model serializers are bound
			// as their own types. Injection points must ask for the interface in the first case
			// and the concrete class in the second.
			injectionBinder.Bind<jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.entity.EntityMutableModel, string[]>> ().To<jalnemex.strategy.entity.EntityMutableModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityMutableSetModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.entity.collector.CollectorMutableModel, string[]>> ().To<jalnemex.strategy.entity.collector.CollectorMutableModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorMutableSetModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.serialization.ISerializer<jalnemex.strategy.entity.storage.StorageMutableModel, string[]>> ().To<jalnemex.strategy.entity.storage.StorageMutableModelSerializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageMutableSetModelSerializer> ().ToSingleton ();

			// The map, camera, default camera and entity border deserializers, plus
			// EntityBorderModel itself, are single instances within this context. They are not
			// marked CrossContext, so other contexts cannot resolve them through these bindings.
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.CameraModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.DefaultCameraModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.scene.map.EntityBorderModelDeserializer> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.scene.map.EntityBorderModel> ().ToSingleton ();

			// MapModel goes through smartBinder, so it is released by UnbindAll at teardown rather
			// than by a separate Unbind call.
			smartBinder.Bind<jalnemex.strategy.scene.map.MapModel> ();

			// Fetches the existing EntitySetModel from the player context, so this scene works on
			// that same object. Binding it with To(entitySetModel) hands out this instance rather
			// than constructing a new one.
			var entitySetModel = crossContext.Get<jalnemex.strategy.entity.EntitySetModel>();
			// The instance is also made CrossContext. Other contexts resolving EntitySetModel get
			// it until unmapBindings unbinds it at teardown.
			injectionBinder.Bind<jalnemex.strategy.entity.EntitySetModel>().To(entitySetModel).ToSingleton().CrossContext();
			// These services and set models are single instances shared across contexts.
			// unmapBindings unbinds each of them from the cross-context binder when the scene is
			// removed.
			injectionBinder.Bind<jalnemex.strategy.entity.count.EntityCountService> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.health.EntityHealthSetModel> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.wall.WallSetModel> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleSetModel> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.starBonus.StarBonusModel> ().ToSingleton().CrossContext();

			// Dispatching CameraCenterSignal runs CameraCenterCommand. The signal itself is bound
			// through smartBinder, so UnbindAll releases it at teardown.
			smartBinder.Bind<jalnemex.strategy.scene.camera.CameraCenterSignal> ();
			commandBinder.Bind<jalnemex.strategy.scene.camera.CameraCenterSignal> ().To<jalnemex.strategy.scene.camera.CameraCenterCommand> ();

			// MapService, ResearchController and EntityUpgradeService go through smartBinder.
			// EntityService, WallService and StarBonusService are CrossContext singletons that
			// unmapBindings unbinds one by one.
			smartBinder.Bind<jalnemex.strategy.scene.map.MapService> ();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityService> ().ToSingleton().CrossContext();
			smartBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchController> ();
			smartBinder.Bind<jalnemex.strategy.entity.upgrade.EntityUpgradeService> ();
			injectionBinder.Bind<jalnemex.strategy.entity.wall.WallService> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.starBonus.StarBonusService> ().ToSingleton().CrossContext();

			// These are the save commands for the entity type model and the entity set model. The
			// same two commands also run, set first, when the test panel removes an entity below.
			commandBinder.Bind<jalnemex.strategy.entity.SaveEntityTypeModelSignal> ().To<jalnemex.strategy.entity.SaveEntityTypeModelCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.SaveEntitySetModelSignal> ().To<jalnemex.strategy.entity.SaveEntitySetModelCommand> ();

			commandBinder.Bind<jalnemex.strategy.entity.storage.SaveStorageSetModelSignal> ().To<jalnemex.strategy.entity.storage.SaveStorageSetModelCommand> ();
			commandBinder.Bind<jalnemex.strategy.speedUpToken.SaveSpeedUpTokenInventorySignal> ().To<jalnemex.strategy.speedUpToken.SaveSpeedUpTokenInventoryCommand> ();

			injectionBinder.Bind<jalnemex.strategy.scene.test.EntityRemovedUsingTestPanelSignal> ().ToSingleton().CrossContext();
			// InSequence makes SaveEntityTypeModelCommand start only after
			// SaveEntitySetModelCommand has finished, and not at all if that one fails. The signal
			// itself is shared across contexts and unbound at teardown.
			commandBinder.Bind<jalnemex.strategy.scene.test.EntityRemovedUsingTestPanelSignal> ().InSequence().To<jalnemex.strategy.entity.SaveEntitySetModelCommand> ().To<jalnemex.strategy.entity.SaveEntityTypeModelCommand>();

			// Each view type here gets the mediator named after it. When a view of that type
			// registers with this context, StrangeIoC creates the mediator and injects the view
			// into it.
			mediationBinder.Bind<jalnemex.strategy.scene.site.SiteView> ().To<HomeSiteMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.map.MapView> ().To<jalnemex.strategy.scene.map.MapMediator> ();
			mediationBinder.Bind<jalnemex.strategy.animation.UIAnimationView> ().To<jalnemex.strategy.animation.UIAnimationMediator> ();
			// Home dialogs, the placement, reposition and range canvases, and the research,
			// storage, info, collector, obstacle, construction, upgrade, army camp, training
			// center and health dialog sets each get their own mediator.
			mediationBinder.Bind<HomeDialogView> ().To<HomeDialogMediator> ();
			mediationBinder.Bind<EntityPlacementCanvasView> ().To<EntityPlacementCanvasMediator> ();
			mediationBinder.Bind<EntityRepositionView> ().To<EntityRepositionMediator> ();
			mediationBinder.Bind<EntityRangeCanvasView> ().To<EntityRangeCanvasMediator> ();
			mediationBinder.Bind<ResearchDialogSetView> ().To<ResearchDialogSetMediator> ();
			mediationBinder.Bind<SimpleResearchDialogSetView> ().To<SimpleResearchDialogSetMediator> ();
			mediationBinder.Bind<StorageDialogSetView> ().To<StorageDialogSetMediator> ();
			mediationBinder.Bind<EntityInfoDialogSetView> ().To<EntityInfoDialogSetMediator> ();
			mediationBinder.Bind<CollectorDialogSetView> ().To<CollectorDialogSetMediator> ();
			mediationBinder.Bind<ObstacleDialogSetView> ().To<ObstacleDialogSetMediator> ();
			mediationBinder.Bind<ConstructionDialogSetView> ().To<ConstructionDialogSetMediator> ();
			mediationBinder.Bind<UpgradeDialogSetView> ().To<UpgradeDialogSetMediator> ();
			mediationBinder.Bind<ArmyCampDialogSetView> ().To<ArmyCampDialogSetMediator> ();
			mediationBinder.Bind<TrainingCenterDialogSetView> ().To<TrainingCenterDialogSetMediator> ();
			mediationBinder.Bind<HealthDialogSetView> ().To<HealthDialogSetMediator> ();
			// One view type carries nine mediators. Each registered BuildingViewLayer gets them
			// all attached: the general building, home site, storage set, wall set, collector set,
			// builders dock set, army camp set, laboratory set and tumbstone mediators.
			mediationBinder.Bind<jalnemex.strategy.entity.wall.BuildingViewLayer>().To<jalnemex.strategy.buildings.BuildingMediator>().To<jalnemex.strategy.buildings.BuildingHomesiteMediator>().To<StorageSetMediator>().To<WallSetMediator>().To<CollectorSetMediator>().To<BuildersDocksSetMediator>().To<ArmyCampSetMediator>().To<LaboratorySetMediator> ().To<TumbstoneMediator>();
			mediationBinder.Bind<HintDialogSetView> ().To<HintDialogSetMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.RateUsView> ().To<jalnemex.strategy.scene.userInterface.RateUsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.animation.AnimationView> ().To<jalnemex.strategy.animation.HomeAnimationMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.PrivacyView> ().To<jalnemex.strategy.scene.userInterface.PrivacyMediator> ();

			// These three signals are single instances local to this context. They are not
			// CrossContext, so other contexts get no binding for them from here.
			injectionBinder.Bind<HomeSiteStartedSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapInitializedSignal> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.scene.map.EntityBorderChangedSignal> ().ToSingleton ();

			// The touch commands are Pooled. StrangeIoC keeps finished command instances and hands
			// them out again on later dispatches instead of creating new ones each time.
			commandBinder.Bind<jalnemex.strategy.scene.touch.BeginBaseTouchSignal> ().To<BeginHomeSiteTouchCommand> ().Pooled ();
			commandBinder.Bind<jalnemex.strategy.scene.touch.MoveBaseTouchSignal> ().To<MoveHomeSiteTouchCommand> ().Pooled ();
			commandBinder.Bind<jalnemex.strategy.scene.touch.EndBaseTouchSignal> ().To<EndHomeSiteTouchCommand> ().Pooled ();

			// SecondPassedSignal is bound as a local singleton here; its commands are attached
			// further down.
			injectionBinder.Bind<jalnemex.strategy.scene.site.SecondPassedSignal>().ToSingleton();

			// The pointer down, drag and up signals map to their commands. Unlike the touch
			// commands above, these are not pooled, so a new command instance serves each
			// dispatch.
			commandBinder.Bind<DownHomeSitePointerSignal> ().To<DownHomeSitePointerCommand> ();
			commandBinder.Bind<DragHomeSitePointerSignal> ().To<DragHomeSitePointerCommand> ();
			commandBinder.Bind<UpHomeSitePointerSignal> ().To<UpHomeSitePointerCommand> ();

			// Tile touch begin and end each have a command signal and a separate singleton signal
			// that listeners can inject. The command signals are BeginMapTileTouchSignal and
			// EndMapTileTouchSignal; the singleton signals are MapTileTouchBegunSignal and
			// MapTileTouchEndedSignal.
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapTileTouchBegunSignal> ().ToSingleton ();
			commandBinder.Bind<jalnemex.strategy.scene.map.BeginMapTileTouchSignal>().To<jalnemex.strategy.scene.map.BeginMapTileTouchCommand> ();
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapTileTouchEndedSignal> ().ToSingleton ();
			commandBinder.Bind<jalnemex.strategy.scene.map.EndMapTileTouchSignal>().To<jalnemex.strategy.scene.map.EndMapTileTouchCommand> ();
			commandBinder.Bind<BeginMapEntityTouchSignal> ().To<BeginMapEntityTouchCommand> ();
			injectionBinder.Bind<jalnemex.strategy.scene.map.MapTileHighlightedSignal> ().ToSingleton ();

			// CollectorController goes through smartBinder. At teardown, unmapBindings calls its
			// RemoveBindings when its binding holds an instance.
			smartBinder.Bind<jalnemex.strategy.entity.collector.CollectorController> ();
			// CalculateCollectorProducedAmountSignal is shared across contexts and runs its
			// calculation command in a sequence of one. OffloadSelectedCollectorSignal is shared
			// as well but gets no command here.
			injectionBinder.Bind<jalnemex.strategy.entity.collector.CalculateCollectorProducedAmountSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.collector.CalculateCollectorProducedAmountSignal>().InSequence().To<jalnemex.strategy.entity.collector.CalculateCollectorProducedAmountCommand>();
			injectionBinder.Bind<jalnemex.strategy.entity.collector.OffloadSelectedCollectorSignal> ().ToSingleton().CrossContext();
			// Three signals run this same pair in sequence: DivideCurrencyBetweenStoragesSignal
			// here, CurrencyAmountChangedSignal two lines down, and StorageCapacityChangedSignal
			// with the upgrade bindings. The combined state types are updated only after the
			// currency division finishes, and not at all if the division fails.
			commandBinder.Bind<jalnemex.strategy.entity.storage.DivideCurrencyBetweenStoragesSignal> ().InSequence().To<jalnemex.strategy.entity.storage.DivideCurrencyBetweenStoragesCommand>().To<jalnemex.strategy.entity.storage.UpdateStorageCombinedStateTypesCommand>();
			commandBinder.Bind<jalnemex.strategy.entity.storage.StoreCurrencySignal> ().To<jalnemex.strategy.entity.storage.StoreCurrencyCommand>();
			commandBinder.Bind<jalnemex.strategy.currency.controller.CurrencyAmountChangedSignal> ().InSequence().To<jalnemex.strategy.entity.storage.DivideCurrencyBetweenStoragesCommand>().To<jalnemex.strategy.entity.storage.UpdateStorageCombinedStateTypesCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.collector.CollectorOffloadedSignal> ().ToSingleton ();

			// Dispatching OffloadCollectorSignal runs RemoveExpiredBoostsFromAllEntitiesCommand.
			// Offloading several collectors goes through OffloadCollectorsSignal and its own
			// command instead.
			commandBinder.Bind<jalnemex.strategy.entity.collector.OffloadCollectorSignal>().To<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesCommand>();
			commandBinder.Bind<jalnemex.strategy.entity.collector.OffloadCollectorsSignal>().To<jalnemex.strategy.entity.collector.OffloadCollectorsCommand>();

			// Not InSequence. On each dispatch StrangeIoC runs these five commands in the order
			// listed: the per-second update first, then the idle, account, player name and rate-us
			// checks. One command failing does not stop the others.
			commandBinder.Bind<jalnemex.strategy.scene.site.SecondPassedSignal> ().To<jalnemex.strategy.entity.controller.HomeSiteSecondPassedCommand>().To<jalnemex.strategy.scene.loading.CheckIdleCommand>().To<jalnemex.strategy.scene.loading.CheckAccountCommand>().To<jalnemex.strategy.scene.loading.CheckPlayerNameCommand>().To<jalnemex.strategy.scene.loading.CheckRateUsCommand>();

			// Animation signals bound through smartBinder and released by UnbindAll.
			smartBinder.Bind<jalnemex.strategy.animation.EntityCurrencyAnimationSignal>();
			smartBinder.Bind<jalnemex.strategy.animation.AwardBattleCurrencyAnimationSignal>();
			smartBinder.Bind<jalnemex.strategy.animation.CurrencyParticleAnimationSignal>();

			// Each FramePassedSignal dispatch ticks the behaviour service through
			// TickBehaviorServiceCommand.
			commandBinder.Bind<jalnemex.strategy.scene.site.FramePassedSignal> ().To<jalnemex.strategy.ai.TickBehaviorServiceCommand>();

			// The purchase begin and cancel signals are shared across contexts. Their injection
			// bindings come before their command bindings, so StrangeIoC's signal command binder
			// attaches commands to these existing bindings instead of making a local singleton of
			// its own.
			injectionBinder.Bind<jalnemex.strategy.entity.BeginEntityPurchaseSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityPurchaseCanceledSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.BeginEntityPurchaseSignal>().To<BeginEntityPurchaseCommand>();
			// CheckConstructionPossibleCommand guards the confirmation. Because the binding is
			// InSequence, ConfirmSelectedEntityPurchaseCommand runs only after the check
			// completes, and not at all if the check fails. The same guard precedes upgrade
			// confirmation, instant upgrade, wall row upgrade and obstacle removal purchase below.
			commandBinder.Bind<ConfirmSelectedEntityPurchaseSignal>().InSequence().To<jalnemex.strategy.entity.builder.CheckConstructionPossibleCommand>().To<ConfirmSelectedEntityPurchaseCommand>();
			commandBinder.Bind<CancelEntityPurchaseSignal>().To<CancelEntityPurchaseCommand>();
			// When a purchase is confirmed, HomesitePlaceAnotherWallCommand must finish before the
			// combined storage capacities are updated, and a failure skips the update.
			commandBinder.Bind<jalnemex.strategy.entity.controller.EntityPurchaseConfirmedSignal> ().InSequence ().To<jalnemex.strategy.entity.defence.HomesitePlaceAnotherWallCommand> ().To<jalnemex.strategy.entity.storage.UpdateStorageCombinedCapacitiesCommand>();
			// On cancel, the wall streak is cleared and the entity mask border is recalculated.
			// The two commands are not sequenced, so both run in order on each dispatch whatever
			// the first one does.
			commandBinder.Bind<jalnemex.strategy.entity.EntityPurchaseCanceledSignal> ().To<jalnemex.strategy.entity.defence.ClearWallStreakCommand> ().To<jalnemex.strategy.scene.map.CalculateEntityMaskBorderCommand> ();

			// Entity removal signals, shared across contexts, with no command attached here.
			injectionBinder.Bind<jalnemex.strategy.entity.EntityRemovedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.RemoveEntitySignal> ().ToSingleton().CrossContext();

			// Most selection signals go through smartBinder and are released by UnbindAll.
			// DeselectSelectedEntitySignal gets its command here, and EntitySelectedSignal gets
			// its command near the end of this method.
			smartBinder.Bind<jalnemex.strategy.entity.DeselectSelectedEntitySignal> ();
			commandBinder.Bind<jalnemex.strategy.entity.DeselectSelectedEntitySignal> ().To<jalnemex.strategy.entity.DeselectSelectedEntityCommand> ();
			smartBinder.Bind<jalnemex.strategy.entity.AddEntitySignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.EntitySelectedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.SelectEntitySignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.construction.EntityConstructedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.tumbstone.RemoveAllTumbstonesSignal> ();

			// The entity view added and entity added signals are local singletons with no command
			// attached here.
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewAddedSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityAddedSignal> ().ToSingleton();

			smartBinder.Bind<jalnemex.strategy.scene.userInterface.RefreshEntityMenuSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.controller.DeselectEntitySignal> ();
			smartBinder.Bind<EntityDeselectedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.EntitiesSelectedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.EntitiesRotatedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.DeselectSelectedEntitiesSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.controller.DeselectEntitiesSignal> ();
			smartBinder.Bind<EntitiesDeselectedSignal> ();

			// The state transition signal is shared across contexts and runs
			// ExecuteEntityStateTransitionCommand. EntityEnteredStateSignal is shared too and runs
			// EntityEnteredStateCommand, while EntityExitedStateSignal is local and has no command
			// here.
			injectionBinder.Bind<jalnemex.strategy.entity.controller.ExecuteEntityStateTransitionSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.controller.ExecuteEntityStateTransitionSignal> ().To<jalnemex.strategy.entity.ExecuteEntityStateTransitionCommand> ();
			injectionBinder.Bind<jalnemex.strategy.entity.controller.EntityEnteredStateSignal> ().ToSingleton ().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityExitedStateSignal> ().ToSingleton ();
			commandBinder.Bind<jalnemex.strategy.entity.controller.EntityEnteredStateSignal> ().To<jalnemex.strategy.entity.controller.EntityEnteredStateCommand> ();
			// The produced amount and normalized storage amount signals are shared without
			// commands. ExecuteStorageStateTransitionSignal is shared and runs its transition
			// command. The three storage entered and exited signals after it stay local.
			injectionBinder.Bind<jalnemex.strategy.entity.collector.ProducedAmountChangedSignal> ().ToSingleton ().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.NormalizedStorageAmountChangedSignal> ().ToSingleton ().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.ExecuteStorageStateTransitionSignal> ().ToSingleton ().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.storage.ExecuteStorageStateTransitionSignal> ().To<jalnemex.strategy.entity.storage.ExecuteStorageStateTransitionCommand> ();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageEnteredStateSignal> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageExitedStateSignal> ().ToSingleton ();
			injectionBinder.Bind<jalnemex.strategy.entity.storage.StorageSetEnteredStateSignal> ().ToSingleton ();

			// RequestConfirmationPopupSignal is bound through smartBinder and runs
			// RequestConfirmationPopupCommand on dispatch.
			smartBinder.Bind<jalnemex.strategy.scene.userInterface.RequestConfirmationPopupSignal> ();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.RequestConfirmationPopupSignal> ().To<jalnemex.strategy.scene.userInterface.RequestConfirmationPopupCommand> ();

			// Both speed-up signals are bound through smartBinder here. They are tied to their
			// commands after ContractController is bound, each as an InSequence binding with a
			// single command.
			smartBinder.Bind<jalnemex.strategy.entity.builder.SpeedupEntityContractSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.builder.SpeedupSmallestContractSignal> ();

			// ContractController is created in PostLaunch. unmapBindings calls its RemoveBindings
			// when its binding holds an instance, and UnbindAll then removes the binding.
			smartBinder.Bind<jalnemex.strategy.contracts.controller.ContractController>();
		
			commandBinder.Bind<jalnemex.strategy.entity.builder.SpeedupEntityContractSignal> ().InSequence().To<jalnemex.strategy.entity.builder.SpeedupEntityContractCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.builder.SpeedupSmallestContractSignal> ().InSequence().To<jalnemex.strategy.entity.builder.SpeedupSmallestContractCommand> ();

			// Upgrade flow signals; each is shared across contexts and unbound one by one in
			// unmapBindings.
			injectionBinder.Bind<jalnemex.strategy.entity.CancelUpgradingEntitySignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.EntityUpgradeCanceledSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.entity.ConfirmSelectedEntityUpgradePurchaseSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.EntityBeganUpgradingSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.UpgradeEntitySignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.upgrade.NoActiveUpgradesSignal> ().ToSingleton().CrossContext();

			// StartUpgradingSelectedEntityCommand also runs when
			// EntityUpgradePuchaseConfirmedSignal is dispatched, which maps to the same command
			// further down.
			commandBinder.Bind<jalnemex.strategy.entity.upgrade.StartUpgradingSelectedEntitySignal> ().To<jalnemex.strategy.entity.StartUpgradingSelectedEntityCommand> ();

			commandBinder.Bind<jalnemex.strategy.entity.CancelUpgradingEntitySignal> ().To<jalnemex.strategy.entity.CancelUpgradingEntityCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.UpgradeEntitySignal> ().To<jalnemex.strategy.entity.UpgradeEntityCommand> ();
			// Upgrade confirmation passes the construction check first. A failed check keeps
			// ConfirmSelectedEntityUpgradePurchaseCommand from running.
			commandBinder.Bind<jalnemex.strategy.entity.ConfirmSelectedEntityUpgradePurchaseSignal> ().InSequence().To<jalnemex.strategy.entity.builder.CheckConstructionPossibleCommand>().To<jalnemex.strategy.entity.ConfirmSelectedEntityUpgradePurchaseCommand> ();
			// When an entity begins upgrading, this runs RemoveBoostFromSelectedEntityCommand, the
			// same command that RemoveBoostFromSelectedEntitySignal runs.
			commandBinder.Bind<jalnemex.strategy.entity.upgrade.EntityBeganUpgradingSignal> ().InSequence().To<jalnemex.strategy.entity.boost.RemoveBoostFromSelectedEntityCommand>();
			// This is the third signal that runs the divide-then-update storage pair, with the
			// same order and the same stop on failure.
			commandBinder.Bind<jalnemex.strategy.entity.storage.StorageCapacityChangedSignal>().InSequence().To<jalnemex.strategy.entity.storage.DivideCurrencyBetweenStoragesCommand>().To<jalnemex.strategy.entity.storage.UpdateStorageCombinedStateTypesCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.RequestSelectedEntityInstantUpgradePurchaseSignal> ().ToSingleton().CrossContext();
			// Instant upgrade requests are guarded by the construction check in sequence, just
			// like normal upgrade confirmation.
			commandBinder.Bind<jalnemex.strategy.entity.RequestSelectedEntityInstantUpgradePurchaseSignal> ().InSequence().To<jalnemex.strategy.entity.builder.CheckConstructionPossibleCommand>().To<jalnemex.strategy.entity.RequestSelectedEntityInstantUpgradePurchaseCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.construction.ConstructEntitySignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.construction.ConstructEntitySignal> ().To<jalnemex.strategy.entity.construction.ConstructEntityCommand> ();

			// These boost signals are shared across contexts. EntityBoostedSignal goes through
			// smartBinder, and BoostSecondsPassedSignal stays local.
			injectionBinder.Bind<jalnemex.strategy.entity.boost.SelectEntityForBoostSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.ConfirmSelectedEntityBoostPurchaseSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.RemoveBoostFromEntitySignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.RemoveBoostFromSelectedEntitySignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal> ().ToSingleton().CrossContext();
			smartBinder.Bind<jalnemex.strategy.entity.boost.EntityBoostedSignal> ();
			injectionBinder.Bind<jalnemex.strategy.entity.boost.BoostSecondsPassedSignal> ().ToSingleton();

			// Both boost purchase confirmations first run
			// RemoveExpiredBoostsFromAllEntitiesCommand and only then confirm. Expired boosts are
			// thus removed before a new purchase is handled, and the sequence stops if the removal
			// fails.
			commandBinder.Bind<jalnemex.strategy.entity.boost.ConfirmSelectedEntityBoostPurchaseSignal> ().InSequence().To<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesCommand> ().To<jalnemex.strategy.entity.boost.ConfirmSelectedEntityBoostPurchaseCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.boost.BoostEntitySignal> ().To<jalnemex.strategy.entity.boost.BoostEntityCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.boost.RemoveBoostFromEntitySignal> ().To<jalnemex.strategy.entity.boost.RemoveBoostFromEntityCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.boost.RemoveBoostFromSelectedEntitySignal> ().To<jalnemex.strategy.entity.boost.RemoveBoostFromSelectedEntityCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.boost.ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal> ().InSequence().To<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesCommand> ().To<jalnemex.strategy.entity.boost.ConfirmAllEntitiesOfSelectedTypeBoostPurchaseCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesSignal> ().To<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesCommand> ();
			// UpdateBoostedEntitiesCommand is reached from two signals:
			// UpdateBoostedEntitiesSignal here and BoostSecondsPassedSignal two lines down.
			commandBinder.Bind<jalnemex.strategy.entity.boost.UpdateBoostedEntitiesSignal> ().To<jalnemex.strategy.entity.boost.UpdateBoostedEntitiesCommand>();
			commandBinder.Bind<jalnemex.strategy.entity.boost.SelectEntityForBoostSignal> ().To<jalnemex.strategy.entity.boost.SelectEntityForBoostCommand>();
			commandBinder.Bind<jalnemex.strategy.entity.boost.BoostSecondsPassedSignal> ().To<jalnemex.strategy.entity.boost.UpdateBoostedEntitiesCommand>();

			// The buffer discard and flush signals are shared across contexts, each running its
			// one command.
			injectionBinder.Bind<jalnemex.strategy.entity.DiscardEntityModelBuffersSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.DiscardEntityModelBuffersSignal> ().To<jalnemex.strategy.entity.DiscardEntityModelBuffersCommand> ();

			injectionBinder.Bind<jalnemex.strategy.scene.site.FlushEntityTypeModelBufferSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.site.FlushEntityTypeModelBufferSignal> ().To<jalnemex.strategy.scene.site.FlushEntityTypeModelBufferCommand> ();

			injectionBinder.Bind<jalnemex.strategy.scene.site.FlushModelBufferSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.scene.site.FlushModelBufferSignal> ().To<jalnemex.strategy.scene.site.FlushModelBufferCommand> ();

			// The camera repositioned and reposition end signals are local. RepositionCameraSignal
			// and PinchCameraSignal run their commands.
			injectionBinder.Bind<jalnemex.strategy.scene.camera.CameraRepositionedSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.scene.camera.CameraRepositionEndSignal> ().ToSingleton();
			commandBinder.Bind<jalnemex.strategy.scene.camera.RepositionCameraSignal> ().To<jalnemex.strategy.scene.camera.RepositionCameraCommand> ();
			commandBinder.Bind<jalnemex.strategy.scene.camera.PinchCameraSignal> ().To<jalnemex.strategy.scene.camera.PinchCameraCommand> ();
			// The entity view repositioned and moved signals are local singletons. The
			// selected-entity move and reposition commands follow.
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewRepositionedSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewMovedSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.entity.EntityViewsRepositionedSignal> ().ToSingleton();

			commandBinder.Bind<jalnemex.strategy.entity.RepositionSelectedEntityViewSignal> ().To<jalnemex.strategy.entity.RepositionSelectedEntityViewCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.RepositionSelectedEntityViewsSignal> ().To<jalnemex.strategy.entity.RepositionSelectedEntityViewsCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.MoveSelectedEntitySignal> ().To<jalnemex.strategy.entity.MoveSelectedEntityCommand> ();

			// Applying one entity's reposition here and several entities' reposition at
			// EntitiesRepositionAppliedSignal end in the same three commands: update walkable
			// nodes, recalculate the entity mask border, then request a home site update. They are
			// not InSequence, so each runs on dispatch in this order even if an earlier one fails.
			injectionBinder.Bind<EntityRepositionAppliedSignal> ().ToSingleton ();
			commandBinder.Bind<EntityRepositionAppliedSignal> ().To<jalnemex.strategy.pathfinding.UpdateWalkableNodesCommand> ().To<jalnemex.strategy.scene.map.CalculateEntityMaskBorderCommand> ().To<jalnemex.strategy.http.RequestUpdateHomesiteCommand>();

			// The apply signals for one view and for several views are shared across contexts and
			// unbound at teardown.
			injectionBinder.Bind<ApplySelectedEntityViewRepositionSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<ApplySelectedEntityViewRepositionSignal> ().To<ApplySelectedEntityViewRepositionCommand> ();

			injectionBinder.Bind<EntitiesRepositionAppliedSignal> ().ToSingleton ();
			commandBinder.Bind<EntitiesRepositionAppliedSignal> ().To<jalnemex.strategy.pathfinding.UpdateWalkableNodesCommand> ().To<jalnemex.strategy.scene.map.CalculateEntityMaskBorderCommand> ().To<jalnemex.strategy.http.RequestUpdateHomesiteCommand>();

			injectionBinder.Bind<ApplySelectedEntityViewsRepositionSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<ApplySelectedEntityViewsRepositionSignal> ().To<ApplySelectedEntityViewsRepositionCommand> ();

			// The wall row signals are shared across contexts. Selecting a row runs
			// SelectWallRowCommand and then SelectWallViewRowCommand in sequence, so the second
			// runs only once the first has finished without failing.
			injectionBinder.Bind<jalnemex.strategy.entity.wall.WallRowSelectedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.wall.SelectWallRowSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.wall.SelectWallRowSignal> ().InSequence().To<jalnemex.strategy.entity.wall.SelectWallRowCommand>().To<jalnemex.strategy.entity.SelectWallViewRowCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.wall.RotateSelectedWallRowSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.wall.RotateSelectedWallRowSignal> ().To<jalnemex.strategy.entity.RotateSelectedWallRowCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.wall.UpgradeSelectedWallRowSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.wall.UpgradeSelectedWallRowSignal> ().InSequence().To<jalnemex.strategy.entity.builder.CheckConstructionPossibleCommand>().To<jalnemex.strategy.entity.UpgradeSelectedWallRowCommand>();

			injectionBinder.Bind<jalnemex.strategy.speedUpToken.RequestSpeedUpTokenPurchaseSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.speedUpToken.RequestSpeedUpTokenPurchaseSignal> ().To<jalnemex.strategy.speedUpToken.RequestSpeedUpTokenPurchaseCommand> ();

			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedSignal> ().ToSingleton().CrossContext();
			// Not InSequence. Each activation request runs the entity, research, troops and
			// exploration commands in that order, one after another.
			commandBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedSignal> ().To<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedOnEntityCommand> ().To<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedOnResearchCommand> ().To<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedOnTroopsCommand> ().To<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedOnExplorationCommand> ();

			// VipController is a CrossContext singleton created in PostLaunch. At teardown its
			// RemoveBindings is called before the type is unbound.
			injectionBinder.Bind<jalnemex.strategy.vip.VipController> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.RequestVipSubscriptionTypePurchaseSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipUpdateTimerSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.vip.controller.ActivateVipSubscriptionTypeSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.vip.controller.RequestVipPointsTypePurchaseSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.ActivateVipPointsTypeSignal> ().ToSingleton().CrossContext();
			// A VIP subscription state change refreshes the combined storage capacities.
			// ResearchTypeUpgradedSignal runs the same refresh command.
			commandBinder.Bind<jalnemex.strategy.vip.controller.VipSubscriptionStateChangedSignal> ().To<jalnemex.strategy.entity.storage.RefreshStorageCombinedCapacitiesCommand>();

			// The training signals are shared across contexts. FinishTrainTroopsCommand also runs
			// from FinishArmyTroopsPuchaseConfirmedSignal further down.
			injectionBinder.Bind<jalnemex.strategy.entity.trainingCenter.CancelTroopTrainingSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.trainingCenter.FinishTrainTroopsSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.entity.trainingCenter.ConfirmFinishNowTrainTroopsSignal> ().ToSingleton().CrossContext();

			commandBinder.Bind<jalnemex.strategy.entity.trainingCenter.FinishTrainTroopsSignal> ().To<jalnemex.strategy.entity.trainingCenter.FinishTrainTroopsCommand>();
			commandBinder.Bind<jalnemex.strategy.entity.trainingCenter.ConfirmFinishNowTrainTroopsSignal> ().To<jalnemex.strategy.entity.trainingCenter.ConfirmFinishNowTrainTroopsCommand> ();

			injectionBinder.Bind<jalnemex.strategy.entity.trainingCenter.QueueArmyEntityRequestSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.trainingCenter.QueueArmyEntityRequestSignal> ().To<jalnemex.strategy.entity.trainingCenter.QueueArmyEntityRequestCommand> ();

			// The army selection and count signals are shared across contexts. An updated unit
			// count runs RequestUpdateArmyCommand, and removing an army entity runs
			// RemoveUnitOfEntityCommand.
			injectionBinder.Bind<jalnemex.strategy.army.controller.RemoveArmyEntitySignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.SelectArmyEntitySignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.SelectArmyTroopTypeSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.UnitCountUpdatedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.army.controller.ArmyEntitySelectedSignal> ().ToSingleton().CrossContext();

			commandBinder.Bind<jalnemex.strategy.army.controller.UnitCountUpdatedSignal> ().To<jalnemex.strategy.http.RequestUpdateArmyCommand> ();
			commandBinder.Bind<jalnemex.strategy.army.controller.SelectArmyEntitySignal> ().To<jalnemex.strategy.army.controller.SelectArmyEntityCommand> ();
			commandBinder.Bind<jalnemex.strategy.army.controller.SelectArmyTroopTypeSignal> ().To<jalnemex.strategy.army.controller.SelectArmyTroopTypeCommand> ();
			commandBinder.Bind<jalnemex.strategy.army.controller.RemoveArmyEntitySignal> ().To<jalnemex.strategy.army.controller.RemoveUnitOfEntityCommand> ();

			// HomeCameraController goes through smartBinder and is created in PostLaunch.
			smartBinder.Bind<HomeCameraController> ();


			// Unit lifecycle signals bound through smartBinder; their commands follow.
			smartBinder.Bind<jalnemex.strategy.army.controller.UnitAddSignal> ();
			smartBinder.Bind<jalnemex.strategy.army.controller.UnitSpawnSignal> ();
			smartBinder.Bind<jalnemex.strategy.army.controller.UnitStartBehaviorSignal> ();
			smartBinder.Bind<jalnemex.strategy.army.controller.UnitSpawnedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.health.EntityDestroyingSignal> ();

			// Adding a unit runs UnitAddCommand and then UpdateUnitCountCommand. This is not a
			// sequence, so the count update runs even if the add fails.
			commandBinder.Bind<jalnemex.strategy.army.controller.UnitAddSignal> ().To<jalnemex.strategy.army.controller.UnitAddCommand> ().To<jalnemex.strategy.army.controller.UpdateUnitCountCommand>();
			commandBinder.Bind<jalnemex.strategy.army.controller.UnitSpawnSignal> ().To<jalnemex.strategy.army.controller.UnitSpawnCommand> ();
			// UnitInitializeBehaviorSignal runs UnitCreateBehavior, which is also the first step
			// of the unit load sequence below.
			commandBinder.Bind<jalnemex.strategy.army.controller.UnitInitializeBehaviorSignal> ().To<jalnemex.strategy.army.controller.UnitCreateBehavior> ();


			smartBinder.Bind<jalnemex.strategy.services.BuildingService> ();
			// Loading a unit is a strict sequence: create the behaviour, spawn, then start the
			// behaviour. Spawning waits for behaviour creation, and starting waits for a
			// successful spawn.
			commandBinder.Bind<jalnemex.strategy.army.controller.UnitLoadSignal> ().InSequence().To<jalnemex.strategy.army.controller.UnitCreateBehavior>().To<jalnemex.strategy.army.controller.UnitSpawnCommand>().To<jalnemex.strategy.army.controller.UnitStartBehaviorCommand>();
			// Unloading mirrors loading in reverse: the behaviour is destroyed before the unit is
			// despawned.
			commandBinder.Bind<jalnemex.strategy.army.controller.UnitUnloadSignal> ().InSequence().To<jalnemex.strategy.army.controller.UnitDestroyBehaviorCommand>().To<jalnemex.strategy.army.controller.UnitDespawnCommand>();
			// Removing a unit runs the two unload steps, then removes the unit and updates the
			// count. The count is updated only if each earlier step succeeded.
			commandBinder.Bind<jalnemex.strategy.army.controller.UnitRemoveSignal> ().InSequence().To<jalnemex.strategy.army.controller.UnitDestroyBehaviorCommand>().To<jalnemex.strategy.army.controller.UnitDespawnCommand>().To<jalnemex.strategy.army.controller.UnitRemoveCommand>().To<jalnemex.strategy.army.controller.UpdateUnitCountCommand>();

			smartBinder.Bind<jalnemex.strategy.army.controller.CreateArmyUnitSignal> ();

			commandBinder.Bind<jalnemex.strategy.army.controller.CreateArmyUnitSignal> ().To<jalnemex.strategy.army.controller.CreateArmyUnitCommand> ();
			commandBinder.Bind<jalnemex.strategy.army.controller.LoadHomebaseUnitsSignal> ().To<jalnemex.strategy.army.controller.LoadHomebaseUnitsCommand> ();

			// Anything injecting IAttackService in this context receives a MockAttackService.
			smartBinder.Bind<jalnemex.strategy.services.IAttackService> ().To<jalnemex.strategy.services.MockAttackService>();

			// The behaviour, game entity and map weight services go through smartBinder and are
			// released by UnbindAll.
			smartBinder.Bind<jalnemex.strategy.ai.GameBehaviorService> ();
			smartBinder.Bind<jalnemex.strategy.ai.GameEntityService> ();
			smartBinder.Bind<jalnemex.strategy.services.MapWeightController> ();

			smartBinder.Bind<jalnemex.strategy.scene.battlesite.BattleLoadedSignal> ();
			smartBinder.Bind<jalnemex.strategy.buildings.BuildingViewController> ();
			smartBinder.Bind<jalnemex.strategy.entity.health.EntityDestroyedSignal> ();

			// A unit view gets two mediators, UnitViewMediator and NewUnitBehaviorMediator,
			// attached to the same view.
			mediationBinder.Bind<jalnemex.strategy.army.controller.UnitViewLayer> ().To<jalnemex.strategy.army.controller.UnitViewMediator> ().To<jalnemex.strategy.army.controller.NewUnitBehaviorMediator> ();

			// Contract state changes run RequestUpdateContractsCommand.
			commandBinder.Bind<jalnemex.strategy.contracts.controllers.ContractStateChangedSignal> ().To<jalnemex.strategy.http.RequestUpdateContractsCommand>();

			// StartPendingEntityWorkSignal is shared across contexts and runs its command.
			injectionBinder.Bind<jalnemex.strategy.entity.builder.StartPendingEntityWorkSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.builder.StartPendingEntityWorkSignal> ().To<jalnemex.strategy.entity.builder.StartPendingEntityWorkCommand>();

			// The path found signals are local singletons. PowerController and its two signals are
			// shared, and they are unbound near the end of unmapBindings after PowerController's
			// RemoveBindings.
			injectionBinder.Bind<jalnemex.strategy.pathfinding.PathFoundSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.pathfinding.ArmyUnitPathFoundSignal> ().ToSingleton();
			injectionBinder.Bind<jalnemex.strategy.power.PowerController>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.power.RecalculatePowerAmountSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.power.AddPowerAmountSignal>().ToSingleton().CrossContext();

			// The two upgrade signals and the two research confirmation signals are shared across
			// contexts with one command each. ResearchTypeUpgradeStartedSignal is shared without a
			// command, and ResearchTypeUpgradedSignal goes through smartBinder.
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.UpgradeArmyEntityTypeSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.UpgradeResearchTypeSignal> ().ToSingleton().CrossContext();

			smartBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchTypeUpgradedSignal> ();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchTypeUpgradeStartedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ConfirmResearchPurchaseSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.ConfirmResearchFinishNowPurchaseSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.UpgradeArmyEntityTypeSignal> ().To<jalnemex.strategy.entity.laboratory.UpgradeArmyEntityTypeCommand>();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.UpgradeResearchTypeSignal> ().To<jalnemex.strategy.entity.laboratory.UpgradeResearchTypeCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.ConfirmResearchFinishNowPurchaseSignal> ().To<jalnemex.strategy.entity.laboratory.ConfirmResearchFinishNowPurchaseCommand> ();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.ConfirmResearchPurchaseSignal> ().To<jalnemex.strategy.entity.laboratory.ConfirmResearchPurchaseCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.laboratory.RequestSelectedResearchInstantUpgradePurchaseSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.RequestSelectedResearchInstantUpgradePurchaseSignal> ().To<jalnemex.strategy.entity.laboratory.RequestSelectedResearchInstantUpgradePurchaseCommand>();

			// Not InSequence. After a research type upgrade, storage capacities are refreshed,
			// collector amounts are recalculated, the entity set is saved and a research update is
			// requested, in that order, each running whatever the previous one did.
			commandBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchTypeUpgradedSignal> ().To<jalnemex.strategy.entity.storage.RefreshStorageCombinedCapacitiesCommand>().To<jalnemex.strategy.entity.collector.CalculateCollectorsProducedAmountCommand>().To<jalnemex.strategy.entity.SaveEntitySetModelCommand>().To<jalnemex.strategy.http.RequestUpdateResearchCommand>();

			// The obstacle removed and remove obstacle signals go through smartBinder. The shared
			// obstacle signals below each run their command, with the removal purchase passing the
			// construction check first.
			smartBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleRemovedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.obstacle.RemoveObstacleSignal> ();

			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ExecuteSelectedObstacleActionInCurrentStateSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.obstacle.ExecuteSelectedObstacleActionInCurrentStateSignal> ().To<jalnemex.strategy.entity.obstacle.ExecuteSelectedObstacleActionInCurrentStateCommand> ();

			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.StartSelectedObstacleRemovalSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.obstacle.StartSelectedObstacleRemovalSignal> ().To<jalnemex.strategy.entity.obstacle.StartSelectedObstacleRemovalCommand> ();

			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ConfirmSelectedObstacleRemovalPurchaseSignal> ().ToSingleton().CrossContext();
			// Obstacle removal purchase also passes the construction check before
			// ConfirmSelectedObstacleRemovalPurchaseCommand can run.
			commandBinder.Bind<jalnemex.strategy.entity.obstacle.ConfirmSelectedObstacleRemovalPurchaseSignal> ().InSequence().To<jalnemex.strategy.entity.builder.CheckConstructionPossibleCommand>().To<jalnemex.strategy.entity.obstacle.ConfirmSelectedObstacleRemovalPurchaseCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.CancelObstacleRemovalSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.entity.obstacle.CancelObstacleRemovalSignal> ().To<jalnemex.strategy.entity.obstacle.CancelSelectedObstacleRemovalCommand> ();

			// Controllers bound through smartBinder. EntityController, HealthController,
			// StorageController, ObstacleController, UIController and TumbstoneController are
			// created in PostLaunch. EntityController and TumbstoneController get RemoveBindings
			// at teardown.
			smartBinder.Bind<global::entity.controller.EntityController> ();
			smartBinder.Bind<jalnemex.strategy.entity.health.HealthController> ();
			smartBinder.Bind<jalnemex.strategy.entity.storage.StorageController> ();
			smartBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleController> ();
			smartBinder.Bind<jalnemex.strategy.scene.userInterface.UIController> ();
			smartBinder.Bind<jalnemex.strategy.entity.tumbstone.TumbstoneController> ();
			// The special currency purchase confirm and cancel signals are shared; only the
			// confirm signal runs a command here.
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ConfirmSpecialCurrencyPurchaseSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.CancelSpecialCurrencyPurchaseSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.ConfirmSpecialCurrencyPurchaseSignal> ().To<jalnemex.strategy.purchases.controller.ConfirmSpecialCurrencyPurchaseCommand> ();

			// The army unit purchase signals are shared. The request and the refund request each
			// run their command; the confirmed signal has none here.
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseConfirmedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRequestSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRefundRequestSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRequestSignal> ().To<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRequestCommand>();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRefundRequestSignal> ().To<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRefundRequestCommand> ();

			injectionBinder.Bind<jalnemex.strategy.army.UnlockArmyEntitiesSignal> ().ToSingleton();
			commandBinder.Bind<jalnemex.strategy.army.UnlockArmyEntitiesSignal> ().To<jalnemex.strategy.army.UnlockArmyEntitiesCommand> ();

			injectionBinder.Bind<jalnemex.strategy.entity.builder.RemoveEntityFromBuildersDockSignal> ().ToSingleton();

			// StartEntityConstructionCommand runs for StartEntityConstructionSignal here and also
			// for EntityConstructionPuchaseConfirmedSignal below.
			commandBinder.Bind<jalnemex.strategy.entity.StartEntityConstructionSignal> ().To<jalnemex.strategy.entity.StartEntityConstructionCommand> ();

			// These purchase-confirmed signals are shared across contexts and unbound in
			// unmapBindings. Several route into the same commands as the direct requests: obstacle
			// removal into StartSelectedObstacleRemovalCommand, construction into
			// StartEntityConstructionCommand, and upgrade into
			// StartUpgradingSelectedEntityCommand.
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ResearchPurchaseConfirmedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ResearchFinishNowPuchaseConfirmedSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ObstacleRemovalPurchaseConfirmedSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.ObstacleRemovalPurchaseConfirmedSignal> ().To<jalnemex.strategy.entity.obstacle.StartSelectedObstacleRemovalCommand> ();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.EntityConstructionPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.EntityConstructionPuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.StartEntityConstructionCommand> ();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.EntityUpgradePuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.EntityUpgradePuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.StartUpgradingSelectedEntityCommand>();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.EntityUpgradesPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			// A confirmed purchase covering several entities runs
			// StartUpgradingSelectedEntitiesCommand, the plural form of the single-entity upgrade
			// command.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.EntityUpgradesPuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.StartUpgradingSelectedEntitiesCommand>();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.EntityInstantUpgradePuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.EntityInstantUpgradePuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.InstantlyUpgradeSelectedEntityCommand> ();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.InstantResearchUpgradePuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.InstantResearchUpgradePuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.laboratory.InstantlyUpgradeResearchCommand> ();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.SpeedUpTokenPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenChangedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenAddedSignal> ().ToSingleton().CrossContext();
			// A confirmed speed-up token purchase runs AddSpeedUpTokenCommand. The changed and
			// added signals are shared without commands.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.SpeedUpTokenPuchaseConfirmedSignal> ().To<jalnemex.strategy.speedUpToken.AddSpeedUpTokenCommand> ();

			// The VIP purchase and count signals are shared across contexts without commands here.
			// VipPointsTypeAddedSignal goes through smartBinder.
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.VipSubscriptionPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipSubscriptionCountChangedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.vip.controller.VipSubscriptionAddedSignal> ().ToSingleton().CrossContext();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.VipPointPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			smartBinder.Bind<jalnemex.strategy.vip.controller.VipPointsTypeAddedSignal> ();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.EntityFinishNowPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			// A confirmed finish-now purchase runs FinishEntityAssignedBuildersDockWorkCommand.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.EntityFinishNowPuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.builder.FinishEntityAssignedBuildersDockWorkCommand>();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.EntityBoostPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			// A boost purchase boosts the entity first and recalculates collector amounts
			// afterwards, in sequence. The recalculation does not run if boosting fails.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.EntityBoostPuchaseConfirmedSignal> ().InSequence().To<jalnemex.strategy.entity.boost.BoostEntityCommand>().To<jalnemex.strategy.entity.collector.CalculateCollectorsProducedAmountCommand>();

			// The stash type and match purchase signals are shared with no command attached here.
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.StashTypePuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			injectionBinder.Bind<jalnemex.strategy.purchases.controller.MatchPuchaseConfirmedSignal> ().ToSingleton().CrossContext();


			injectionBinder.Bind<jalnemex.strategy.purchases.controller.FinishArmyTroopsPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			commandBinder.Bind<jalnemex.strategy.purchases.controller.FinishArmyTroopsPuchaseConfirmedSignal> ().To<jalnemex.strategy.entity.trainingCenter.FinishTrainTroopsCommand>();

			injectionBinder.Bind<jalnemex.strategy.purchases.controller.ShieldPuchaseConfirmedSignal> ().ToSingleton().CrossContext();
			// The purchased shield is added before its purchase model is recorded; then the server hears of
			// the purchase and, with the defences asked next, of the shield's time.
			commandBinder.Bind<jalnemex.strategy.purchases.controller.ShieldPuchaseConfirmedSignal> ().InSequence().To<jalnemex.strategy.shield.AddPurchasedShieldCommand>().To<jalnemex.strategy.shield.AddShieldPurchaseModelCommand>().To<jalnemex.strategy.http.HttpBuyShieldCommand>().To<jalnemex.strategy.http.RequestGetDefensesCommand>();

			injectionBinder.Bind<jalnemex.strategy.entity.obstacle.ObstacleRemovalCanceledSignal> ().ToSingleton ();
				
			// The pathfinding, health and stealth services and signals go through smartBinder.
			// SiteStartedSignal is a local singleton.
			smartBinder.Bind<jalnemex.strategy.pathfinding.PathSeeker> ();

			smartBinder.Bind<jalnemex.strategy.entity.health.EntityHealthService> ();
			smartBinder.Bind<jalnemex.strategy.entity.health.DamageEntitySignal> ();

			smartBinder.Bind<jalnemex.strategy.entity.stealth.EntityVisibilityChangedSignal> ();

			injectionBinder.Bind<jalnemex.strategy.scene.site.SiteStartedSignal> ().ToSingleton ();
			smartBinder.Bind<jalnemex.strategy.entity.stealth.EntityStealthService> ();
			smartBinder.Bind<jalnemex.strategy.entity.stealth.EntityStealthSetModel> ();

			// UpdateHomeSiteSignal is bound through smartBinder here. Its loading sequence is
			// attached after the StartSignal binding.
			smartBinder.Bind<UpdateHomeSiteSignal> ();

			// When LoadingModel cannot be resolved, the error is logged and mapBindings returns at
			// once. StartSignal, AwardBattleLootSignal, the UpdateHomeSiteSignal sequence and
			// every view mediation after this point then stay unbound.
			if(injectionBinder.GetInstance<jalnemex.strategy.scene.loading.LoadingModel>() == null)
			{
				Debug.LogError("LoadingModel null");
				return;	
			}
		
			// The HTTP state is read once, here. The StartSignal binding chosen from it does not
			// change if the connection state changes later.
			var httpModel = injectionBinder.GetInstance<jalnemex.strategy.http.HttpModel>();
			if(httpModel.State == jalnemex.strategy.http.HttpState.Connected)
			{
				// When connected, local resource data loads first, and UpdateHomeSiteCommand runs
				// only after that load finishes without failing.
				commandBinder.Bind<StartSignal>().InSequence().To<jalnemex.strategy.scene.dataPath.LoadLocalResourceSetModelDataCommand>().To<UpdateHomeSiteCommand>();
			}
			else
			{
				// When not connected, only the local resource data load runs on StartSignal.
				commandBinder.Bind<StartSignal>().InSequence().To<jalnemex.strategy.scene.dataPath.LoadLocalResourceSetModelDataCommand>();
			}
			// AwardBattleLootCommand also runs inside the UpdateHomeSite sequence below, right
			// after StartHomeSiteCommand.
			commandBinder.Bind<AwardBattleLootSignal> ().To<AwardBattleLootCommand> ();

			// The base is loaded as one strict sequence. Each command starts only after the
			// previous one finishes, and a failing command stops every command after it. The map,
			// camera and health models are initialized before the entity set. The entity border is
			// initialized before the mask border is calculated. Walkable nodes are updated before
			// building behaviours load, and the behaviours that another site left in the shared
			// repository are cleared before them. FinishContextLoadingCommand is last, so loading is
			// reported finished only when every earlier step has completed.
			commandBinder.Bind<UpdateHomeSiteSignal> ().InSequence ().
			To<TryRewriteEntityModelCommand>().
			To<jalnemex.strategy.entity.newEntity.InitializeNewEntityModelCommand>().
			To<jalnemex.strategy.scene.map.InitializeMapModelCommand>().
			To<jalnemex.strategy.scene.camera.InitializeCameraModelCommand>().
			To<jalnemex.strategy.scene.userInterface.LoadHomesiteUiCommand>().
			To<jalnemex.strategy.entity.health.InitializeEntityHealthSetModelCommand>().
			To<jalnemex.strategy.entity.InitializeEntitySetModelCommand>().
			To<jalnemex.strategy.scene.map.InitializeEntityBorderModelCommand>().
			To<jalnemex.strategy.speedUpToken.InitializeSpeedUpTokenSetModelCommand>().
			To<jalnemex.strategy.pathfinding.controller.InitializePathSeekerModelCommand>().
			To<jalnemex.strategy.scene.map.CalculateEntityMaskBorderCommand>().
			To<jalnemex.strategy.battleLog.controller.InitializeBattleLogSetModelCommand>().
			To<jalnemex.strategy.entity.trainingCenter.controller.InitializeTrainingCenterModelCommand>().
			To<jalnemex.strategy.entity.laboratory.InitializeLaboratorySetModelCommand>().
			To<jalnemex.strategy.starBonus.InitializeStarBonusModelCommand>().
			To<jalnemex.strategy.entity.collector.CalculateCollectorsProducedAmountCommand>().
			To<jalnemex.strategy.battleLog.controller.LimitBattleLogsCommand>().
			To<jalnemex.strategy.pathfinding.UpdateWalkableNodesCommand>().
			To<jalnemex.strategy.ai.ClearRuntimeBehaviorsCommand>().
			To<jalnemex.strategy.ai.LoadHomesiteBuildingBehaviorsCommand>().
			To<StartHomeSiteCommand>().
			To<AwardBattleLootCommand>().
			To<jalnemex.strategy.missions.LoadMissionsCommand>().
			To<jalnemex.strategy.scene.loading.FinishContextLoadingCommand>();

			// Shop views: the item shop, and the shop menu with its resource, shield, army,
			// defence, decoration and currency views, each with its mediator.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ItemShopView> ().To<jalnemex.strategy.scene.userInterface.ItemShopMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopMenuView> ().To<jalnemex.strategy.scene.userInterface.ShopMenuMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopResourceView> ().To<jalnemex.strategy.scene.userInterface.ShopResourceMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopShieldView> ().To<jalnemex.strategy.scene.userInterface.ShopShieldMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopArmyView> ().To<jalnemex.strategy.scene.userInterface.ShopArmyMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopDefenceView> ().To<jalnemex.strategy.scene.userInterface.ShopDefenceMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopDecorationView> ().To<jalnemex.strategy.scene.userInterface.ShopDecorationMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShopCurrencyView> ().To<jalnemex.strategy.scene.userInterface.ShopCurrencyMediator> ();
			// The profile view and its mediator.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ProfileView> ().To<jalnemex.strategy.scene.userInterface.ProfileMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShieldActiveView> ().To<jalnemex.strategy.scene.userInterface.ShieldActiveMediator> ();
				
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleLogView> ().To<jalnemex.strategy.scene.userInterface.BattleLogMediator> ();

			// League views: the league overview, its levels, top list and promotion views, plus
			// the scroller supplier below.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.MyLeagueView> ().To<jalnemex.strategy.scene.userInterface.MyLeagueMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.MyLeagueLevelsView> ().To<jalnemex.strategy.scene.userInterface.MyLeagueLevelsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.MyLeagueTopView> ().To<jalnemex.strategy.scene.userInterface.MyLeagueTopMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.MyLeaguePromotionView> ().To<jalnemex.strategy.scene.userInterface.MyLeaguePromotionMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.LeagueScrollerSupplierView> ().To<jalnemex.strategy.scene.userInterface.LeagueScrollerSupplierMediator> ();
			// Views for the entity menu window, entity info and boost, and the statistic,
			// description, upgrade and confirmation panels, each with its own mediator.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityMenuWindow> ().To<jalnemex.strategy.scene.userInterface.EntityMenuWindowMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SpeedUpArmyMenuButtonView> ().To<jalnemex.strategy.scene.userInterface.SpeedUpArmyMenuButtonMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityInfoView> ().To<jalnemex.strategy.scene.userInterface.EntityInfoMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityBoostView> ().To<jalnemex.strategy.scene.userInterface.EntityBoostMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityBoostAllView> ().To<jalnemex.strategy.scene.userInterface.EntityBoostAllMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.GenericDescriptionPanelView> ().To<jalnemex.strategy.scene.userInterface.GenericDescriptionPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyUnitDescriptionPanelView> ().To<jalnemex.strategy.scene.userInterface.ArmyUnitDescriptionPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyCampDescriptionPanelView> ().To<jalnemex.strategy.scene.userInterface.ArmyCampDescriptionPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyCampStatisticPanelView> ().To<jalnemex.strategy.scene.userInterface.ArmyCampStatisticPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyCampUpgradeStatisticPanelsView> ().To<jalnemex.strategy.scene.userInterface.ArmyCampUpgradeStatisticPanelsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyGroundUnitStatisticPanelsView> ().To<jalnemex.strategy.scene.userInterface.ArmyGroundUnitStatisticPanelsMediator> ();
			// Two views here are mediated by mediators with different names.
			// ArmyGroundUnitUpgradeStatisticPanelsView uses UnitUpgradeStatisticPanelsMediator,
			// and BaseDescriptionPanelView, a few lines below, uses
			// BuildingDescriptionPanelMediator.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyGroundUnitUpgradeStatisticPanelsView> ().To<jalnemex.strategy.scene.userInterface.UnitUpgradeStatisticPanelsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.InfoStatisticPanelsView> ().To<jalnemex.strategy.scene.userInterface.InfoStatisticPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.UpgradeStatisticPanelsView> ().To<jalnemex.strategy.scene.userInterface.UpgradeStatisticPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.UpgradeDescriptionUnlockPanels> ().To<jalnemex.strategy.scene.userInterface.UpgradeDescriptionUnlockPanelsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BaseDescriptionPanelView> ().To<jalnemex.strategy.scene.userInterface.BuildingDescriptionPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyEntityInfoView> ().To<jalnemex.strategy.scene.userInterface.ArmyEntityInfoMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyGroundUnitDescriptionPanelView> ().To<jalnemex.strategy.scene.userInterface.ArmyGroundUnitDescriptionPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityUpgradeView> ().To<jalnemex.strategy.scene.userInterface.EntityUpgradeMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ConfirmationView> ().To<jalnemex.strategy.scene.userInterface.ConfirmationMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BuildersBusyView> ().To<jalnemex.strategy.scene.userInterface.BuildersBusyMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityStopUpgradingView> ().To<jalnemex.strategy.scene.userInterface.EntityStopUpgradingMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ResearchUpgradeView> ().To<jalnemex.strategy.scene.userInterface.ResearchUpgradeMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyEntityUpgradeView> ().To<jalnemex.strategy.scene.userInterface.ArmyEntityUpgradeMediator> ();

			// Each PerformEntityMenuActionSignal dispatch runs PerformEntityMenuActionCommand.
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.PerformEntityMenuActionSignal> ().To<jalnemex.strategy.scene.userInterface.PerformEntityMenuActionCommand> ();
			// Once the last popup closes, the menu of the entity still selected opens again.
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.PopupSwitchedSignal> ().To<jalnemex.strategy.scene.userInterface.OpenSuspendesPopupsCommand> ();
			// A selection opens the entity menu; a construction started refreshes it.
			commandBinder.Bind<jalnemex.strategy.entity.EntitySelectedSignal> ().To<jalnemex.strategy.scene.userInterface.OpenEntityMenuCommand> ();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.RefreshEntityMenuSignal> ().To<jalnemex.strategy.scene.userInterface.RefreshEntityMenuCommand> ();

			// The cancel obstacle removal, finish army button and wall row upgrade views each get
			// their mediator.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CancelObstacleRemovalView> ().To<jalnemex.strategy.scene.userInterface.CancelObstacleRemovalMediator> ();

			mediationBinder.Bind<jalnemex.strategy.entity.trainingCenter.FinishArmyButtonView> ().To<jalnemex.strategy.entity.trainingCenter.FinishArmyButtonMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.WallRowUpgradeView> ().To<jalnemex.strategy.scene.userInterface.WallRowUpgradeMediator> ();

			// The stash speed-up inventory and the speed-up token window each get a mediator.
			// SpeedUpTokenInvetoryController is bound through smartBinder and gets RemoveBindings
			// at teardown when its binding holds an instance.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.StashSpeedUpInventoryView> ().To<jalnemex.strategy.scene.userInterface.StashSpeedUpInventoryMediator> ();
			mediationBinder.Bind<SpeedupTokenWindow> ().To<SpeedupTokenWindowMediator> ();
			smartBinder.Bind<jalnemex.strategy.speedUpToken.SpeedUpTokenInvetoryController> ();

			// The exit confirmation, star bonus, enemy raid and insufficient funds views each get
			// their mediator.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ConfirmExitView> ().To<jalnemex.strategy.scene.userInterface.ConfirmExitMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.StarBonusView> ().To<jalnemex.strategy.scene.userInterface.StarBonusMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EnemyRaidView> ().To<jalnemex.strategy.scene.userInterface.EnemyRaidMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.InsufficientFundsView> ().To<jalnemex.strategy.scene.userInterface.InsufficientFundsMediator> ();

			// NewEntityModel goes through smartBinder, while its deserializer is a plain local
			// singleton. The remove and save signals each run one command.
			smartBinder.Bind<jalnemex.strategy.entity.newEntity.NewEntityModel> ();
			injectionBinder.Bind<jalnemex.strategy.entity.newEntity.NewEntityModelDeserializer> ().ToSingleton ();
			smartBinder.Bind<jalnemex.strategy.entity.newEntity.RemoveNewEntitySignal> ();
			commandBinder.Bind<jalnemex.strategy.entity.newEntity.RemoveNewEntitySignal> ().To<jalnemex.strategy.entity.newEntity.RemoveNewEntityCommand> ();

			smartBinder.Bind<jalnemex.strategy.entity.newEntity.NewEntitiesUpdatedSignal> ();
			smartBinder.Bind<jalnemex.strategy.entity.newEntity.SaveNewEntityModelSignal> ();
			commandBinder.Bind<jalnemex.strategy.entity.newEntity.SaveNewEntityModelSignal> ().To<jalnemex.strategy.entity.newEntity.SaveNewEntityModelCommand> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CharacterDialogView> ().To<jalnemex.strategy.scene.userInterface.CharacterDialogMediator> ();


			// The login and restore-save views get their mediators, and RestoreSaveStartLoader is
			// bound through smartBinder.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.LoginView> ().To<jalnemex.strategy.scene.userInterface.LoginMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.RestoreSaveView> ().To<jalnemex.strategy.scene.userInterface.RestoreSaveMediator> ();
			smartBinder.Bind<jalnemex.strategy.scene.userInterface.RestoreSaveStartLoader>();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.PurchaseSuccessView> ().To<jalnemex.strategy.scene.userInterface.PurchaseSuccessMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SpecialQuestsView> ().To<jalnemex.strategy.scene.userInterface.SpecialQuestsMediator> ();

			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SpecialOffersView> ().To<jalnemex.strategy.scene.userInterface.SpecialOffersMediator> ();

			// SelectLevelSignal runs SelectLevelCommand; LevelSelectedSignal has no command here.
			smartBinder.Bind<jalnemex.strategy.scene.userInterface.SelectLevelSignal> ();
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.SelectLevelSignal> ().To<jalnemex.strategy.scene.userInterface.SelectLevelCommand> ();
			smartBinder.Bind<jalnemex.strategy.scene.userInterface.LevelSelectedSignal> ();

			// PlayerAttackSignal is bound only through the command binder. In StrangeIoC that also
			// binds the signal as a singleton in this context.
			commandBinder.Bind<jalnemex.strategy.scene.userInterface.PlayerAttackSignal> ().To<jalnemex.strategy.scene.userInterface.PlayerAttackCommand> ();

			// Battle selection views: the main screen, single player, multiplayer, level,
			// background and win bonus views.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleSelectionView> ().To<jalnemex.strategy.scene.userInterface.BattleSelectionMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleSelectionSinglePlayerView> ().To<jalnemex.strategy.scene.userInterface.BattleSelectionSinglePlayerMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleSelectionMultiplayerView> ().To<jalnemex.strategy.scene.userInterface.BattleSelectionMultiplayerMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleSelectionLevelView> ().To<jalnemex.strategy.scene.userInterface.BattleSelectionLevelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleSelectionBgView> ().To<jalnemex.strategy.scene.userInterface.BattleSelectionBgMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleWinBonusView> ().To<jalnemex.strategy.scene.userInterface.BattleWinBonusMediator> ();

			// The layout edit, army queue, menu, home and tutorial home views.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.LayoutEditView> ().To<jalnemex.strategy.scene.userInterface.LayoutEditMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyQueueView> ().To<jalnemex.strategy.scene.userInterface.ArmyQueueMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.MenuView> ().To<jalnemex.strategy.scene.userInterface.MenuMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.HomeView> ().To<jalnemex.strategy.scene.userInterface.HomeMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TutorialHomeView> ().To<jalnemex.strategy.scene.userInterface.TutorialHomeMediator> ();

			// ShowAttackButtonSignal goes through smartBinder with no command attached.
			smartBinder.Bind<jalnemex.strategy.scene.userInterface.ShowAttackButtonSignal> ();

			// Panels for currencies and their hint, localization, shield, level, power, alerts and
			// player name.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CurrencyPanelView> ().To<jalnemex.strategy.scene.userInterface.CurrencyPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CurrencyHintPanelView> ().To<jalnemex.strategy.scene.userInterface.CurrencyHintPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.localization.LocalizationView> ().To<jalnemex.strategy.localization.LocalizationMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShieldPanelView> ().To<jalnemex.strategy.scene.userInterface.ShieldPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.LevelPanelView> ().To<jalnemex.strategy.scene.userInterface.LevelPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.PowerPanelView> ().To<jalnemex.strategy.scene.userInterface.PowerPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.AlertSetView> ().To<jalnemex.strategy.scene.userInterface.AlertSetMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.PlayerNameView> ().To<jalnemex.strategy.scene.userInterface.PlayerNameMediator> ();
			// The parts of the home site's screens: entity menu buttons, info and upgrade panels, logs, leagues, account.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ActiveDefenceStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.ActiveDefenceStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ActiveDefenceUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.ActiveDefenceUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.AllianceWelcomeView>().To<jalnemex.strategy.scene.userInterface.AllianceWelcomeMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyEntityDescriptionPanelView>().To<jalnemex.strategy.scene.userInterface.ArmyEntityDescriptionPanelMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.AttackLogView>().To<jalnemex.strategy.scene.userInterface.AttackLogMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleDefenceResultView>().To<jalnemex.strategy.scene.userInterface.BattleDefenceResultMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BattleSelectionStarBonusView>().To<jalnemex.strategy.scene.userInterface.BattleSelectionStarBonusMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BombDefenceStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.BombDefenceStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BombDefenceUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.BombDefenceUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BoostAllMenuButtonView>().To<jalnemex.strategy.scene.userInterface.BoostAllMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BoostMenuButtonView>().To<jalnemex.strategy.scene.userInterface.BoostMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CollectMenuButtonView>().To<jalnemex.strategy.scene.userInterface.CollectMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CollectorStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.CollectorStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CollectorUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.CollectorUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.createAccountView>().To<jalnemex.strategy.scene.userInterface.createAccountMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.DefenceDescriptionPanelView>().To<jalnemex.strategy.scene.userInterface.DefenceDescriptionPanelMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.DefenceLogView>().To<jalnemex.strategy.scene.userInterface.DefenceLogMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.EntityMenuView>().To<jalnemex.strategy.scene.userInterface.EntityMenuMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.FinishNowMenuButtonView>().To<jalnemex.strategy.scene.userInterface.FinishNowMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.GraveDefenceDescriptionPanelView>().To<jalnemex.strategy.scene.userInterface.GraveDefenceDescriptionPanelMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.GraveDefenceStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.GraveDefenceStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.GraveDefenceUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.GraveDefenceUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.HeadquartersStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.HeadquartersStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.HeadquartersUpgradeDescriptionPanelView>().To<jalnemex.strategy.scene.userInterface.HeadquartersUpgradeDescriptionPanelMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.HeadquartersUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.HeadquartersUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.LaboratoryUpgradeDescriptionPanelView>().To<jalnemex.strategy.scene.userInterface.LaboratoryUpgradeDescriptionPanelMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.PassiveDefenceStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.PassiveDefenceStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.PassiveDefenceUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.PassiveDefenceUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.RemoveObstacleMenuButtonView>().To<jalnemex.strategy.scene.userInterface.RemoveObstacleMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.RotateRowMenuButtonView>().To<jalnemex.strategy.scene.userInterface.RotateRowMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SelectRowMenuButtonView>().To<jalnemex.strategy.scene.userInterface.SelectRowMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SpeedUpTokenInventoryView>().To<jalnemex.strategy.scene.userInterface.SpeedUpTokenInventoryMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.StorageStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.StorageStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.StorageUpgradeStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.StorageUpgradeStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TopAlliancesView>().To<jalnemex.strategy.scene.userInterface.TopAlliancesMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TopPlayersView>().To<jalnemex.strategy.scene.userInterface.TopPlayersMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TrainingCenterUpgradeDescriptionPanelView>().To<jalnemex.strategy.scene.userInterface.TrainingCenterUpgradeDescriptionPanelMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.UpgradeMenuButtonView>().To<jalnemex.strategy.scene.userInterface.UpgradeMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.UpgradeNowMenuButtonView>().To<jalnemex.strategy.scene.userInterface.UpgradeNowMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.UpgradeRowMenuButtonView>().To<jalnemex.strategy.scene.userInterface.UpgradeRowMenuButtonMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.WallStatisticPanelsView>().To<jalnemex.strategy.scene.userInterface.WallStatisticPanelsMediator>();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.WallUpgradeStatisticPanelView>().To<jalnemex.strategy.scene.userInterface.WallUpgradeStatisticPanelMediator>();

			// The stash popup with its resource and ruby inventories, then the training center
			// views and the research views.
			mediationBinder.Bind<jalnemex.strategy.playerStash.StashPopupView> ().To<jalnemex.strategy.playerStash.StashPopupMediator> ();
			mediationBinder.Bind<jalnemex.strategy.playerStash.ResourceInventoryView> ().To<jalnemex.strategy.playerStash.ResourceInventoryMediator> ();
			mediationBinder.Bind<jalnemex.strategy.playerStash.RubyInventoryView> ().To<jalnemex.strategy.playerStash.RubyInventoryMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TrainingCenterView> ().To<jalnemex.strategy.scene.userInterface.TrainingCenterMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TrainingCenterTrainTroopsView> ().To<jalnemex.strategy.scene.userInterface.TrainingCenterTrainTroopsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TrainingCenterArmyView> ().To<jalnemex.strategy.scene.userInterface.TrainingCenterArmyMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.TrainBoostButtonView> ().To<jalnemex.strategy.scene.userInterface.TrainBoostButtonMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.BuilderPanelView> ().To<jalnemex.strategy.scene.userInterface.BuilderPanelMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ShieldInfoView> ().To<jalnemex.strategy.scene.userInterface.ShieldInfoMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ArmyResearchView> ().To<jalnemex.strategy.scene.userInterface.ArmyResearchMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ResearchLaboratoryView> ().To<jalnemex.strategy.scene.userInterface.ResearchLaboratoryMediator> ();
			mediationBinder.Bind<jalnemex.strategy.entity.laboratory.ResearchInProgressView> ().To<jalnemex.strategy.entity.laboratory.ResearchInProgressMediator> ();

			// VIP views, credits, the storage and inventory confirmations, the account screens,
			// settings, missions, and the reload, connection lost and update game views.
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.VipStatusView> ().To<jalnemex.strategy.scene.userInterface.VipStatusMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.VipHomeView> ().To<jalnemex.strategy.scene.userInterface.VipHomeMediator> ();
			mediationBinder.Bind<jalnemex.strategy.vip.view.VipSubscriptionPurchaseView> ().To<jalnemex.strategy.vip.view.VipSubscriptionPurchaseMediator> ();
			mediationBinder.Bind<jalnemex.strategy.vip.view.VipPointPurchaseView> ().To<jalnemex.strategy.vip.view.VipPointPurchaseMediator> ();
			mediationBinder.Bind<jalnemex.strategy.vip.view.VipInfoView> ().To<jalnemex.strategy.vip.view.VipInfoMediator> ();
			mediationBinder.Bind<jalnemex.strategy.vip.view.VipLevelUpView> ().To<jalnemex.strategy.vip.view.VipLevelUpMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CreditsView> ().To<jalnemex.strategy.scene.userInterface.CreditsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.StorageConfirmationView> ().To<jalnemex.strategy.scene.userInterface.StorageConfirmationMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.InventoryConfirmationView> ().To<jalnemex.strategy.scene.userInterface.InventoryConfirmationMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.CreatesAccountView> ().To<jalnemex.strategy.scene.userInterface.CreatesAccountMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.AccountInfoView> ().To<jalnemex.strategy.scene.userInterface.AccountInfoMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ForceCreateAccountView> ().To<jalnemex.strategy.scene.userInterface.ForceCreateAccountMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ChangeAccountDataView> ().To<jalnemex.strategy.scene.userInterface.ChangeAccountDataMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.SettingsView> ().To<jalnemex.strategy.scene.userInterface.SettingsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.MissionsView> ().To<jalnemex.strategy.scene.userInterface.MissionsMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ReloadView> ().To<jalnemex.strategy.scene.userInterface.ReloadMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.ConnectionLostView> ().To<jalnemex.strategy.scene.userInterface.ConnectionLostMediator> ();
			mediationBinder.Bind<jalnemex.strategy.scene.userInterface.UpdateGameView> ().To<jalnemex.strategy.scene.userInterface.UpdateGameMediator> ();
	

		}

		/// <summary>
		/// Tears the scene down. The shared and controller-held bindings are undone first, then the
		/// base context's own removal runs.
		/// </summary>
		public override void OnRemove ()
		{
			// Runs before the base teardown, while this context's bindings can still be looked up
			// to reach the controllers' instances.
			unmapBindings ();
			base.OnRemove ();
		}			

		/// <summary>
		/// Undoes the shared part of mapBindings in three steps. It first unbinds CrossContext
		/// types from the cross-context binder. It then calls RemoveBindings on controllers whose
		/// bindings hold an instance. Last, it clears smartBinder. Bindings local to this context
		/// are not unbound here.
		/// </summary>
		protected void unmapBindings() {

			// Shared models and services come first, followed by the signals in roughly the same
			// grouping as mapBindings.
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.EntitySetModel> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.EntityService> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.wall.WallService> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.count.EntityCountService> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.health.EntityHealthSetModel> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.wall.WallSetModel> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.obstacle.ObstacleSetModel> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.starBonus.StarBonusModel> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.starBonus.StarBonusService> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.scene.test.EntityRemovedUsingTestPanelSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.wall.SelectWallRowSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.wall.RotateSelectedWallRowSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.wall.UpgradeSelectedWallRowSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.wall.WallRowSelectedSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.collector.OffloadSelectedCollectorSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.collector.CalculateCollectorProducedAmountSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.BeginEntityPurchaseSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.EntityPurchaseCanceledSignal> ();

			// Entity removal, upgrade confirmation, state transition and storage signals, unbound
			// from the cross-context binder.
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.EntityRemovedSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.RemoveEntitySignal> ();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.EntityUpgradesPuchaseConfirmedSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.controller.EntityEnteredStateSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.controller.ExecuteEntityStateTransitionSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.collector.ProducedAmountChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.storage.NormalizedStorageAmountChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.storage.ExecuteStorageStateTransitionSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.CancelUpgradingEntitySignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.upgrade.EntityUpgradeCanceledSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.ConfirmSelectedEntityUpgradePurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.upgrade.EntityBeganUpgradingSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.UpgradeEntitySignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.upgrade.NoActiveUpgradesSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.construction.ConstructEntitySignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.builder.StartPendingEntityWorkSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.boost.ConfirmSelectedEntityBoostPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.boost.SelectEntityForBoostSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.boost.RemoveExpiredBoostsFromAllEntitiesSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.boost.RemoveBoostFromEntitySignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.boost.RemoveBoostFromSelectedEntitySignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.boost.ConfirmAllEntitiesOfSelectedTypeBoostPurchaseSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.DiscardEntityModelBuffersSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.scene.site.FlushEntityTypeModelBufferSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.scene.site.FlushModelBufferSignal>();

			injectionBinder.CrossContextBinder.Unbind<ApplySelectedEntityViewRepositionSignal>();
			injectionBinder.CrossContextBinder.Unbind<ApplySelectedEntityViewsRepositionSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.speedUpToken.RequestSpeedUpTokenPurchaseSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.speedUpToken.SpeedUpTokenActivationRequestedSignal> ();

			// VipController's binding is read before the type is unbound. Its value is cast, and
			// RemoveBindings is skipped when the value is not a VipController instance.
			IInjectionBinding bb = injectionBinder.GetBinding<jalnemex.strategy.vip.VipController>();
			jalnemex.strategy.vip.VipController vipController = bb.value as jalnemex.strategy.vip.VipController;
			if (vipController != null) {
				vipController.RemoveBindings ();
			}

			// Only after that are the VIP signals and the controller type unbound.
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.RequestVipSubscriptionTypePurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.ActivateVipSubscriptionTypeSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.VipController>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.RequestVipPointsTypePurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.ActivateVipPointsTypeSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.VipUpdateTimerSignal> ();

			// Training and army signals, unbound one by one.
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.trainingCenter.FinishTrainTroopsSignal> (); 
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.trainingCenter.CancelTroopTrainingSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.trainingCenter.ConfirmFinishNowTrainTroopsSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.trainingCenter.QueueArmyEntityRequestSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.army.controller.RemoveArmyEntitySignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.army.controller.SelectArmyEntitySignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.army.controller.SelectArmyTroopTypeSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.army.controller.UnitCountUpdatedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.army.controller.ArmyEntitySelectedSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.laboratory.UpgradeArmyEntityTypeSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.laboratory.UpgradeResearchTypeSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.laboratory.ResearchTypeUpgradeStartedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.laboratory.ConfirmResearchPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.laboratory.ConfirmResearchFinishNowPurchaseSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.obstacle.ExecuteSelectedObstacleActionInCurrentStateSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.obstacle.StartSelectedObstacleRemovalSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.obstacle.ConfirmSelectedObstacleRemovalPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.obstacle.CancelObstacleRemovalSignal>();

			// Purchase signals, unbound in the same groups in which they were bound.
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ConfirmSpecialCurrencyPurchaseSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.CancelSpecialCurrencyPurchaseSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRequestSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ArmyUnitPurchaseRefundRequestSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ResearchPurchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ResearchFinishNowPuchaseConfirmedSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ObstacleRemovalPurchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.EntityConstructionPuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.EntityUpgradePuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.EntityInstantUpgradePuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.RequestSelectedEntityInstantUpgradePurchaseSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.InstantResearchUpgradePuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.entity.laboratory.RequestSelectedResearchInstantUpgradePurchaseSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.SpeedUpTokenPuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.speedUpToken.SpeedUpTokenChangedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.speedUpToken.SpeedUpTokenAddedSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.EntityFinishNowPuchaseConfirmedSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.FinishArmyTroopsPuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.EntityBoostPuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.StashTypePuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.MatchPuchaseConfirmedSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.ShieldPuchaseConfirmedSignal>();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.VipSubscriptionPuchaseConfirmedSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.VipSubscriptionCountChangedSignal> ();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.vip.controller.VipSubscriptionAddedSignal> ();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.purchases.controller.VipPointPuchaseConfirmedSignal> ();

			// PowerController follows the same pattern: RemoveBindings first, then the type and
			// its two signals are unbound just before smartBinder is cleared.
			IInjectionBinding bb1 = injectionBinder.GetBinding<jalnemex.strategy.power.PowerController>();
			jalnemex.strategy.power.PowerController powerController = bb1.value as jalnemex.strategy.power.PowerController;
			if (powerController != null) {
				powerController.RemoveBindings ();
			}

			// ContractController was bound through smartBinder, so only RemoveBindings is called
			// here; UnbindAll removes its binding.
			IInjectionBinding bb2 = injectionBinder.GetBinding<jalnemex.strategy.contracts.controller.ContractController>();
			jalnemex.strategy.contracts.controller.ContractController contractsController = bb2.value as jalnemex.strategy.contracts.controller.ContractController;
			if (contractsController != null) {
				contractsController.RemoveBindings ();
			}

			(injectionBinder.GetBinding<global::entity.controller.EntityController>().value as global::entity.controller.EntityController)?.RemoveBindings();
			(injectionBinder.GetBinding<jalnemex.strategy.entity.collector.CollectorController>().value as jalnemex.strategy.entity.collector.CollectorController)?.RemoveBindings();
			(injectionBinder.GetBinding<jalnemex.strategy.entity.tumbstone.TumbstoneController>().value as jalnemex.strategy.entity.tumbstone.TumbstoneController)?.RemoveBindings();
			(injectionBinder.GetBinding<jalnemex.strategy.speedUpToken.SpeedUpTokenInvetoryController>().value as jalnemex.strategy.speedUpToken.SpeedUpTokenInvetoryController)?.RemoveBindings();

			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.power.PowerController>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.power.RecalculatePowerAmountSignal>();
			injectionBinder.CrossContextBinder.Unbind<jalnemex.strategy.power.AddPowerAmountSignal>();
			// This is the last step. smartBinder releases the bindings made through it, including
			// the controllers whose RemoveBindings ran above.
			smartBinder.UnbindAll ();
		}	

		/// <summary>
		/// Runs after the bindings are in place. It asks the injection binder to instantiate the
		/// scene's controllers in this order, with the UI controller first and the tumbstone
		/// controller last.
		/// </summary>
		public override void PostLaunch()
		{
			injectionBinder.Instantiate<jalnemex.strategy.scene.userInterface.UIController>();
			injectionBinder.Instantiate<jalnemex.strategy.vip.VipController>();
			injectionBinder.Instantiate<HomeCameraController>();
			injectionBinder.Instantiate<jalnemex.strategy.power.PowerController>();
			injectionBinder.Instantiate<global::entity.controller.EntityController>();
			injectionBinder.Instantiate<jalnemex.strategy.entity.health.HealthController>();
			injectionBinder.Instantiate<jalnemex.strategy.entity.storage.StorageController>();
			injectionBinder.Instantiate<jalnemex.strategy.entity.obstacle.ObstacleController>();
			injectionBinder.Instantiate<jalnemex.strategy.contracts.controller.ContractController>();
			injectionBinder.Instantiate<jalnemex.strategy.entity.laboratory.ResearchController> ();
			injectionBinder.Instantiate<jalnemex.strategy.entity.tumbstone.TumbstoneController> ();
		}	

	
	}
}
