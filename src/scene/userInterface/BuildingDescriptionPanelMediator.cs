/*
 * Fills the description panel from the building instance selected at the time this mediator is
 * enabled.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.strategy.scene;
using jalnemex.core;
using jalnemex.core.repositories;
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using jalnemex.strategy.ai;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.army;
using jalnemex.strategy.services;

public class BuildingDescriptionPanelMediator : BaseDescriptionPanelMediator
{
    [Inject]
    public BaseDescriptionPanelView View { get; set; }
    [Inject]
    public EntityService EntityService { get; set; }
    
    /// <summary>
    /// Unity calls this on each enable, so the rows are rebuilt for whatever instance is selected
    /// at that moment.
    /// </summary>
    public void OnEnable()
    {
        EntityMutableModel selectedInstance = this.EntityService.GetSelectedInstance();
        if (selectedInstance == null)
        {
            // With no selection, the view keeps whatever rows it showed before.
            return;
        }
        // Unlike the troop mediators, this one passes the instance's own level and ID.
        GameData gameData = new GameData()
        {
            EntityType = selectedInstance.Type,
            Level = selectedInstance.Level,
            ID = selectedInstance.ID,
        };
        this.SetDescriptionPanelViewData(gameData, this.View);
    }
}
}
