/*
 * Fills the grave-defence statistic panels once, on registration, for the selected entity by
 * passing its type and level to the inherited SetInfoViewData. With no selection, the view is left
 * untouched.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;

    public class GraveDefenceStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public GraveDefenceStatisticPanelsView View { get; set; }

        public GraveDefenceStatisticPanelsMediator() { }

        public override void OnRegister()
        {
            var instance = EntityService.GetSelectedInstance();
            if (instance == null)
                return;

            SetInfoViewData(instance.Type, instance.Level, View);
        }
    }
}
