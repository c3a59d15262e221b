/*
 * Fills the description panel for the troop type currently selected, reading its level from the
 * shared mutable unit data. It hands that type and level to the base mediator, which builds and
 * displays the statistic rows.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.strategy.scene;
using jalnemex.core;
using jalnemex.core.repositories;
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using jalnemex.strategy.army;
using jalnemex.strategy.services;
using jalnemex.strategy.ai;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.localization;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.extensions;
using jalnemex.strategy.entity.projectile;

public class ArmyGroundUnitDescriptionPanelMediator : BaseDescriptionPanelMediator
{
    [Inject]
    public ArmyGroundUnitDescriptionPanelView View { get; set; }
    [Inject]
    public UnitService UnitService { get; set; }
    [Inject]
    public Selection Selection { get; set; }

    public override void OnRegister()
    {
        // The selected troop type is used here, not a selected building instance.
        EntityType entityType = this.Selection.SelectedTroopType;
        jalnemex.strategy.army.UnitTypeData undergroundUnitData = this.UnitService.GetCommonMutableEntityByType(entityType);
        // Level stays 0 when the unit service has no mutable data for this type.
        int entityLevel = 0;
        if(undergroundUnitData != null)
        {
            entityLevel = undergroundUnitData.Level;
        }
        // ID is not set here, so it keeps the struct default of 0.
        this.SetDescriptionPanelViewData(new GameData()
        {
            EntityType = entityType,
            Level = entityLevel,
        },
            this.View
        );
    }
}
}
