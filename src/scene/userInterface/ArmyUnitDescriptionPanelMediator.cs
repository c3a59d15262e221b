/*
 * Shows the localized description text of the selected troop type. The description key comes from
 * the entity info view set, and a type with no entry only logs an error.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using jalnemex.strategy.localization;
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.army;

public class ArmyUnitDescriptionPanelMediator : Mediator
{
    [Inject]     
    public ArmyUnitDescriptionPanelView View { get; set; }
    [Inject]
    public UnitService UnitService { get; set; }
    [Inject]
    public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
    [Inject]
    public LocalizationModel LocalizationModel { get; set; }
    [Inject]
    public Selection Selection { get; set; }

    public override void OnRegister()
    {
        // Uses the selected troop type rather than a selected building instance.
        EntityType entityType = this.Selection.SelectedTroopType;

        // The key is checked first so the indexer below is only used for types that have an entry.
        if (this.EntityInfoViewSetModel.EntityInfoViewDescriptions.ContainsKey(entityType))
        {
            EntityInfoViewImmutableModel entityInfoView = this.EntityInfoViewSetModel.EntityInfoViewDescriptions[entityType];

            this.View.SetEntityDescription(LocalizationModel.GetLocalizedValue(entityInfoView.GetDescription()));
        }
        else
        {
            // When there is no entry the view text is left as it was.
            Debug.LogError("Error");
        }
    }

    public override void OnRemove()
    {
    }
}
}
