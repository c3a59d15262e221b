using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;

/// <summary>
/// What the player last picked, handed from the screen that picks it to the screens and
/// commands that act on it.
/// </summary>
public class Selection
{
    public EntityType SelectedTroopType;
    public ResearchType SelectedResearch;
    public SpeedUpTokenType SelectedSpeedUpToken;
    public VipPointType SelectedVipPoint;
    public VipSubscriptionType SelectedVipSubscription;
    public StashType SelectedStashType;
    public CurrencyType SelectedStashCurrency;
    public int SelectedStashValue;
    public ItemShopTabType SelectedItemTab;
    public MissionTabType SelectedQuestTab = MissionTabType.BaseQuests;
    public AccountInfoType AccountInfoType;
    public BuilderWorkType SelectedBuilderWork;
    public ConfirmationData SelectedConfirmationData;

    /// <summary>
    /// Mutable entity ID of the troop type picked for deployment in battle.
    /// </summary>
    public int SelectedUnit;

    /// <summary>
    /// Set when the player goes to train troops for a mission; cleared once enough are trained.
    /// </summary>
    public bool OpenMissionSelection;
}
