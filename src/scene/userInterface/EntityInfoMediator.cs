/*
 * Drives the entity info window for the selected entity instance. On enable it subscribes to the
 * view's close and button events, then sets the icon, the header with a one-based level, and which
 * sub-panels are shown for the entity type. Closing hides this window and shows the entity menu,
 * and button clicks are forwarded as sound signals. The subscriptions are undone in OnDisable.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.strategy.scene;
using strange.extensions.mediation.impl;
using jalnemex.core.repositories;
using jalnemex.core;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.boost;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using jalnemex.core.extensions;
using System;
using jalnemex.strategy.localization;
using jalnemex.strategy.sound;

public class EntityInfoMediator : Mediator
{
    [Inject]
    public EntityInfoView View { get; set; }
    [Inject]
    public EntityService EntityService { get; set; }
    [Inject]
    public CollectorSetModel CollectorSetModel { get; set; }
    [Inject]
    public StorageSetModel StorageSetModel { get; set; }
    [Inject]
    public BoostService BoostService { get; set; }
    [Inject]
    public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
    [Inject]
    public UIControllerNew UIController { get; set; }
    [Inject]
    public LocalizationModel LocalizationModel { get; set; }
    [Inject]
    public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
    [Inject]
    public IComponentRepository<StatisticPanelData, EntityType> StatisticPanelDatas { get; set; }
    [Inject]
    public IComponentRepository<DescriptionPanelData, EntityType> DescriptionPanelDatas { get; set; }

    void OnEnable()
    {
        // The subscriptions come before the null check, so OnDisable always has matching handlers
        // to remove even when nothing is selected.
        this.View.CloseButtonClicked += this.HandleCloseButtonClicked;
        this.View.ButtonClicked += this.HandleSound;

        EntityMutableModel entityMutableModel = this.EntityService.GetSelectedInstance();
        if (entityMutableModel == null)
        {
            // With no selection the icon, header and sub-panels keep their previous state.
            return;
        }
        EntityType entityType = entityMutableModel.Type;
        EntityInfoViewImmutableModel entityInfoViewImmutableModel = this.EntityInfoSetModel.EntityInfoViewDescriptions.TryGet(entityType);
        // The stored level is used as is for the sprite, but level + 1 is used for the name and
        // the shown number.
        int level = entityMutableModel.Level;

        this.View.SetEntityIcon(entityInfoViewImmutableModel.GetSprite(level));
        string localizedLevel = this.LocalizationModel.GetLocalizedValue(this.LocalizationModel.GetLocalizedValue(LocalizationTermType.Level));
        // For a stored level of 2, the name for 3 is used and the level text ends in " 3".
        this.View.SetEntityHeader(entityInfoViewImmutableModel.GetName(level + 1), $"{localizedLevel} {(level + 1)}");
        // Both flags start false, so types not listed in the switch show neither sub-panel.
        EntityInfoView.ViewData viewData = new EntityInfoView.ViewData();

        switch (entityMutableModel.Type)
        {
            // Troop-holding buildings get the troop panel.
            case EntityType.ArmyCamp:
            case EntityType.TrainingCenter:
                {
                    viewData.EnableTroopPanel = true;
                    break;
                }
            // These defensive types get the statistics panel instead.
            case EntityType.Turret:
            case EntityType.SniperTower:
            case EntityType.MineLauncher:
            case EntityType.OilTrap:
            case EntityType.AirDefence:
            case EntityType.GraveTrap:
            case EntityType.FlameThrower:
            case EntityType.SparkCloud:
            case EntityType.NapalmTrap:
            case EntityType.TeslaTower:
            case EntityType.TeslaCloud:
            case EntityType.RocketLauncher:
                {
                    viewData.EnableStatistics = true;
                    break;
                }
        }
        this.View.SetViewData(viewData);
    }

    private void OnDisable()
    {
        this.View.CloseButtonClicked -= this.HandleCloseButtonClicked;
        this.View.ButtonClicked -= this.HandleSound;
    }

    /// <summary>
    /// Closing switches the UI state back to the entity menu, not to an empty state.
    /// </summary>
    private void HandleCloseButtonClicked()
    {
        this.UIController.Hide(UserInterfaceStateType.EntityInfo);
        this.UIController.Show(UserInterfaceStateType.EntityMenu);
    }
    /// <summary>
    /// Forwards the view's sound type to the sound signal unchanged.
    /// </summary>
    private void HandleSound(UISoundType type)
    {
        this.PlaySoundTypeSignal.Dispatch(type);
    }
}
}
