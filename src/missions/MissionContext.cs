/*
 * Gathers the services, models, signals, controllers and repositories of many game areas into one
 * object, each exposed as a public property marked [Inject], so an injector fills them and holders
 * of this object reach them all through it. The type has no methods or logic; every property stays
 * null until injection sets it, and any of them can also be replaced through its public setter.
 * Among them is the Missions instance that tracks which user interface states are open.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.contracts;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.experience;
using jalnemex.strategy.player;
using jalnemex.strategy.playerProfile.controller;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;

namespace jalnemex.strategy.missions
{
	/// <summary>
	/// Holds only injected properties, so read them after injection has run; before that each is
	/// null.
	/// </summary>
	public class MissionContext
	{
		/// <summary>
		/// The first block mixes services with mission types; Missions here is the class that keeps
		/// the list of open interface states and raises OnStateUpdated.
		/// </summary>
		[Inject] public Tutorial Tutorial { get; set; }
		[Inject] public Quests Quests { get; set; }
		[Inject] public Missions Missions { get; set; }
		[Inject] public TaskService TaskService { get; set; }
		[Inject] public ApplicationModel ApplicationModel { get; set; }
		[Inject] public EntityService EntityService { get; set; }
		[Inject] public HintService HintService { get; set; }
		[Inject] public SubtaskService SubtaskService { get; set; }
		[Inject] public PlayerService PlayerService { get; set; }
		[Inject] public UnitService UnitService { get; set; }
		[Inject] public UnlockVipPanelSignal UnlockVipPanelSignal { get; set; }
		[Inject] public ContractService ContractService { get; set; }
		[Inject] public SinglePlayerBattleService SinglePlayerBattleService { get; set; }
		
		/// <summary>
		/// From here on, models, signals, services and controllers are interleaved with no
		/// grouping, so find a member by its type rather than by its position.
		/// </summary>
		[Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
		[Inject] public EntitySetModel EntitySetModel { get; set; }
		[Inject] public CharacterDialogModel CharacterDialogModel { get; set; }
		[Inject] public PurchaseModel PurchaseModel { get; set; }
		[Inject] public LaboratorySetModel LaboratorySetModel { get; set; }
		[Inject] public ResearchService ResearchService { get; set; }
		[Inject] public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }
		[Inject] public EntityConstructedSignal EntityConstructedSignal { get; set; }
		[Inject] public TutorialStateChangedSignal TutorialStateChangedSignal { get; set; }
		[Inject] public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
		[Inject] public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }
		[Inject] public EntityUpgradedSignal EntityUpgradedSignal { get; set; }
		[Inject] public CameraCenterSignal CameraCenterSignal { get; set; }
		[Inject] public TaskCompletedSignal TaskCompletedSignal { get; set; }
		[Inject] public TaskCollectedSignal TaskCollectedSignal { get; set; }
		/// <summary>
		/// The property name TaskUpdated differs from its type TaskUpdatedSignal; callers use
		/// TaskUpdated.
		/// </summary>
		[Inject] public TaskUpdatedSignal TaskUpdated { get; set; }
		/// <summary>
		/// Typed UIControllerNew but exposed under the name UIController.
		/// </summary>
		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public Selection Selection { get; set; }
		[Inject] public CharacterDialogClickSignal CharacterDialogClickSignal { get; set; }
		[Inject] public CharacterDialogUpdateSignal CharacterDialogUpdateSignal { get; set; }
		[Inject] public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }
		[Inject] public EntityPurchaseConfirmedSignal EntityPurchaseConfirmedSignal { get; set; }
		[Inject] public MoveSelectedEntitySignal MoveSelectedEntitySignal { get; set; }
		[Inject] public EntityAddHintSignal EntityAddHintSignal { get; set; }
		[Inject] public EntityRemoveHintSignal EntityRemoveHintSignal { get; set; }
		[Inject] public UnitLoadSignal UnitLoadSignal { get; set; }
		[Inject] public SetCameraLock SetCameraLock { get; set; }
		/// <summary>
		/// UnitTypeData also has a second repository, UnitTypeDatasDict, further down.
		/// </summary>
		[Inject] public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }
		/// <summary>
		/// Named ScreenLoadedSignal but typed PopupSwitchedSignal, the type the PopupSwitchedSignal
		/// property below also has, so both are filled by whatever the injector binds for that
		/// type.
		/// </summary>
		[Inject] public PopupSwitchedSignal ScreenLoadedSignal { get; set; }
		[Inject] public ContractCanceledSignal ContractCanceledSignal { get; set; }
		[Inject] public SelectEntitySignal SelectEntitySignal { get; set; }
		[Inject] public DeselectEntitySignal DeselectEntitySignal { get; set; }
		[Inject] public ContractCreatedSignal ContractCreatedSignal { get; set; }
		[Inject] public ContractFinishedSignal ContractFinishedSignal { get; set; }
		[Inject] public ContractSpeedupSignal ContractSpeedupSignal { get; set; }
		[Inject] public ContractCollectSignal ContractCollectSignal { get; set; }
		[Inject] public EntityBoostedSignal EntityBoostedSignal { get; set; }
		[Inject] public BoostService BoostService { get; set; }
		/// <summary>
		/// PlayerModel and PlayerProfileModel are distinct types, each injected on its own.
		/// </summary>
		[Inject] public PlayerModel PlayerModel { get; set; }
		/// <summary>
		/// Writing out the full namespace names this type exactly, so the imported namespaces
		/// cannot change which Telemetry the property resolves to.
		/// </summary>
		[Inject] public jalnemex.strategy.telemetry.Telemetry Telemetry { get; set; }
		[Inject] public PlayerLevelChangedSignal PlayerLevelChangedSignal { get; set; }
		[Inject] public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }
		[Inject] public SinglePlayerLevelUnlocked SinglePlayerLevelUnlocked { get; set; }
		/// <summary>
		/// VIP state arrives through three members: VipService, VipStatusModel and, further down,
		/// VipController.
		/// </summary>
		[Inject] public VipService VipService { get; set; }
		[Inject] public VipStatusModel VipStatusModel { get; set; }
		[Inject] public VipPointsTypeAddedSignal VipPointsTypeAddedSignal { get; set; }
		[Inject] public VipSubscriptionStateChangedSignal VipSubscriptionStateChangedSignal { get; set; }
		[Inject] public PlayerNameChangedSignal PlayerNameChangedSignal { get; set; }
		[Inject] public ExplorationTaskFinishedSignal ExplorationTaskFinishedSignal { get; set; }
		[Inject] public StartExplorationSignal StartExplorationSignal { get; set; }
		[Inject] public StashController StashController { get; set; }
		/// <summary>
		/// Second property of type PopupSwitchedSignal; see ScreenLoadedSignal.
		/// </summary>
		[Inject] public PopupSwitchedSignal PopupSwitchedSignal { get; set; }
		[Inject] public CostService CostService { get; set; }
		[Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
		[Inject] public VipController VipController { get; set; }
		[Inject] public QuestsSelectedUpdated QuestsSelectedUpdated { get; set; }
		[Inject] public StartBattleSignal StartBattleSignal { get; set; }
		[Inject] public BattleModel BattleModel { get; set; }
		[Inject] public ContractStateChangedSignal ContractStateChangedSignal { get; set; }
		[Inject] public UIData UIData { get; set; }
		[Inject] public ShowAttackButtonSignal ShowAttackButtonSignal { get; set; }
		[Inject] public CreateArmyUnitSignal CreateArmyUnitSignal { get; set; }
		/// <summary>
		/// Typed over both UnitTypeData and EntityType, unlike UnitTypeDatas above, which is typed
		/// over UnitTypeData alone.
		/// </summary>
		[Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatasDict { get; set; }
		[Inject] public SelectLevelSignal SelectLevelSignal { get; set; }
		[Inject] public LoadSinglePlayerBattleSiteSignal LoadSinglePlayerBattleSiteSignal { get; set; }
		[Inject] public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
		[Inject] public HighlightMissionsTabSignal HighlightMissionsTabSignal { get; set; }
	}
}
