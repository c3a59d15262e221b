/*
 * On enable, fills InfoStatisticPanelsView through the base class's SetInfoViewData with the
 * selected entity's type, level and ID. It does nothing if no entity is selected.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class InfoStatisticPanelMediator : BaseStatisticPanelMediator
    {
        [Inject] public InfoStatisticPanelsView View { get; set; }

        public override void OnEnabled()
        {
            base.OnEnabled();

            var entity = EntityService.GetSelectedInstance();
            if (entity == null)
            {
                return;
            }

            SetInfoViewData(entity.Type, entity.Level, View, entity.ID);
        }
    }
}
