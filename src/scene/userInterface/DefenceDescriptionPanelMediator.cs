/*
 * On registration, copies the selected entity's type, level and ID into a new GameData and passes
 * it, with this view, to the inherited SetDescriptionPanelViewData, which fills the description
 * panel.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class DefenceDescriptionPanelMediator : BaseDescriptionPanelMediator
    {
        [Inject]
        public DefenceDescriptionPanelView View { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }


        #region Mediator overrides

        public override void OnRegister()
        {
            var selectedEntity = EntityService.GetSelectedInstance();

            // Values are copied into GameData once, at registration time.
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
