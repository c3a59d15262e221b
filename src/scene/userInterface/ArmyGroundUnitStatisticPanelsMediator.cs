/*
 * Fills the statistic panels for the selected troop type at its current level, using 0 when no
 * mutable unit data exists.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
public class ArmyGroundUnitStatisticPanelsMediator : BaseStatisticPanelMediator
{
    [Inject]
    public ArmyGroundUnitStatisticPanelsView View { get; set; }

    [Inject]
    public Selection Selection { get; set; }

    public override void OnRegister()
    {
        EntityType entityType = this.Selection.SelectedTroopType;
        jalnemex.strategy.army.UnitTypeData undergroundUnitData = this.UnitService.GetCommonMutableEntityByType(entityType);
        int entityLevel = 0;
        if(undergroundUnitData != null)
        {
            entityLevel = undergroundUnitData.Level;
        }
        // The type, level and view are passed on unchanged together with the -1 argument.
        this.SetInfoViewData(entityType, entityLevel, this.View, -1);
    }
}
}
