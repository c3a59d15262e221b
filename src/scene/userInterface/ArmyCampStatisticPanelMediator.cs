/*
 * On register, fills the statistic view from the selected entity's type and level through the base
 * class, and leaves it unfilled when nothing is selected.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyCampStatisticPanelMediator : BaseStatisticPanelMediator
    {
        [Inject] public ArmyCampStatisticPanelView View { get; set; }
        
        public override void OnRegister()
        {
            var selectedModel = EntityService.GetSelectedInstance();
            if (selectedModel == null)
            {
                return;
            }

            SetInfoViewData(selectedModel.Type, selectedModel.Level, View);
        }
    }
}
