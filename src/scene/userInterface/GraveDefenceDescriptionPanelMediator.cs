/*
 * On registration, packs the selected entity's type, level and ID into a new GameData object and
 * hands it, together with this view, to the inherited SetDescriptionPanelViewData to fill the
 * panel.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class GraveDefenceDescriptionPanelMediator : BaseDescriptionPanelMediator
    {
        [Inject]
        public GraveDefenceDescriptionPanelView View { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }


        #region Mediator overrides

        public override void OnRegister()
        {
            var selectedEntity = EntityService.GetSelectedInstance();

            // The three values are copied once here, when the mediator registers.
            var gameData = new GameData
            {
                EntityType = selectedEntity.Type,
                Level = selectedEntity.Level,
                ID = selectedEntity.ID
            };

            SetDescriptionPanelViewData(gameData, View);
        }

        #endregion
    }
}
